/*
 * Setting recomputes a unit's purchase price and stats from its table row, passive skill values
 * and level.
 */
using System;
using UnityEngine;

public class CPlayerUnit
{
	public void Setting()
	{
		this.price = CDataBase.unit[this.index].priceStart;
		decimal priceInc = CDataBase.unit[this.index].priceInc;
		// The increment grows 3% per level, e.g. start 100, increment 10, level 2 gives 100 + 10 +
		// 10.3 = 120.3, floored to 120.
		for (int i = 0; i < this.level; i++)
		{
			this.price += priceInc;
			priceInc *= 1.03m;
		}
		this.price = Math.Floor(this.price);
		// Level 0 replaces this with the unlock price, which the passive discount below still
		// reduces.
		if (this.level == 0m)
		{
			this.price = CDataBase.unit[this.index].unlockPrice;
		}
		decimal passiveSkillCodeValue = CCommon.GetPassiveSkillCodeValue("unit_price");
		// Only positive values apply, e.g. 10 multiplies the price by 0.9.
		if (passiveSkillCodeValue > 0m)
		{
			this.price *= 1m - passiveSkillCodeValue / 100.0m;
		}
		// At level 0, hp, armor and power all come out as 0.
		this.maxHP = CDataBase.unit[this.index].hp * this.level;
		this.armor = CDataBase.unit[this.index].armor * this.level;
		this.power = CDataBase.unit[this.index].power * this.level;
		this.moveSpeed = CDataBase.unit[this.index].moveSpeed;
		this.power *= 1m + CCommon.GetPassiveSkillCodeValue("unit_power") / 100m;
		this.armor *= 1m + CCommon.GetPassiveSkillCodeValue("unit_armor") / 100m;
		this.maxHP *= 1m + CCommon.GetPassiveSkillCodeValue("unit_hp") / 100m;
		this.moveSpeed *= 1f + (float)CCommon.GetPassiveSkillCodeValue("unit_speed") / 100f;
		this.criticalRate = 0.05f + (float)(CCommon.GetPassiveSkillCodeValue("unit_criticalrate") / 100m);
		this.criticalDamage = 1.5m + CCommon.GetPassiveSkillCodeValue("unit_criticaldamage") / 100m;
		// For example, a unit_cooltime of 20 gives 10 - 2 = 8 seconds.
		this.spawnTimeMax = 10f - 10f * (float)(CCommon.GetPassiveSkillCodeValue("unit_cooltime") / 100m);
	}

	public decimal level;

	public float spawnTimeMax = 10f;

	public float spawnTime;

	public decimal maxHP = 10m;

	public decimal armor = 1m;

	public decimal power = 3m;

	public float moveSpeed;

	public float criticalRate = 0.05f;

	public decimal criticalDamage = 1.5m;

	public decimal price;

	public int index;

	public enumUnitType unitType;

	public UnityEngine.Object res;
}
