using System;
using UnityEngine;

// Token: 0x0200020E RID: 526
public class CPlayerUnit
{
	public void Setting()
	{
		// Price grows by an increment that itself rises 3% per level, e.g. start 100, inc 10,
		// level 2 gives 100 + 10 + 10.3 = 120.3, floored to 120.
		this.price = CDataBase.unit[this.index].priceStart;
		decimal priceInc = CDataBase.unit[this.index].priceInc;
		for (int i = 0; i < this.level; i++)
		{
			this.price += priceInc;
			priceInc *= 1.03m;
		}
		this.price = Math.Floor(this.price);
		// Level 0 means locked, so the unlock price replaces the level price.
		if (this.level == 0m)
		{
			this.price = CDataBase.unit[this.index].unlockPrice;
		}
		decimal passiveSkillCodeValue = CCommon.GetPassiveSkillCodeValue("unit_price");
		if (passiveSkillCodeValue > 0m)
		{
			// A passive of 20 makes the price 80% of the base; the discount is applied after
			// flooring, so the result can be fractional.
			this.price *= 1m - passiveSkillCodeValue / 100.0m;
		}
		// Stats scale linearly with level, so level 0 gives zero HP, armor and power.
		this.maxHP = CDataBase.unit[this.index].hp * this.level;
		this.armor = CDataBase.unit[this.index].armor * this.level;
		this.power = CDataBase.unit[this.index].power * this.level;
		this.moveSpeed = CDataBase.unit[this.index].moveSpeed;
		this.power *= 1m + CCommon.GetPassiveSkillCodeValue("unit_power") / 100m;
		this.armor *= 1m + CCommon.GetPassiveSkillCodeValue("unit_armor") / 100m;
		this.maxHP *= 1m + CCommon.GetPassiveSkillCodeValue("unit_hp") / 100m;
		this.moveSpeed *= 1f + (float)CCommon.GetPassiveSkillCodeValue("unit_speed") / 100f;
		// Unit crit rate adds the passive as a percent, e.g. 10 gives 0.05 + 0.1 = 0.15.
		this.criticalRate = 0.05f + (float)(CCommon.GetPassiveSkillCodeValue("unit_criticalrate") / 100m);
		this.criticalDamage = 1.5m + CCommon.GetPassiveSkillCodeValue("unit_criticaldamage") / 100m;
		// A cooltime passive of 30 gives 10 - 3 = 7 seconds; 100 or more gives zero or negative.
		this.spawnTimeMax = 10f - 10f * (float)(CCommon.GetPassiveSkillCodeValue("unit_cooltime") / 100m);
	}

	// Token: 0x04002067 RID: 8295
	public decimal level;

	// Token: 0x04002068 RID: 8296
	public float spawnTimeMax = 10f;

	// Token: 0x04002069 RID: 8297
	public float spawnTime;

	// Token: 0x0400206A RID: 8298
	public decimal maxHP = 10m;

	// Token: 0x0400206B RID: 8299
	public decimal armor = 1m;

	// Token: 0x0400206C RID: 8300
	public decimal power = 3m;

	// Token: 0x0400206D RID: 8301
	public float moveSpeed;

	// Token: 0x0400206E RID: 8302
	public float criticalRate = 0.05f;

	// Token: 0x0400206F RID: 8303
	public decimal criticalDamage = 1.5m;

	// Token: 0x04002070 RID: 8304
	public decimal price;

	// Token: 0x04002071 RID: 8305
	public int index;

	// Token: 0x04002072 RID: 8306
	public enumUnitType unitType;

	// Token: 0x0400207A RID: 8314
	public UnityEngine.Object res;
}
