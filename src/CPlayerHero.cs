/*
 * Holds the player hero's state. Setting recomputes stats from the hero table row times level,
 * with passive percentage bonuses; it also sets the experience needed for the next level and each
 * skill's price. LevelUp raises the level, carries surplus experience over, recomputes and saves.
 */
using UnityEngine;

public class CPlayerHero
{
	public void Setting()
	{
		// Stats grow linearly with level, e.g. table hp 50 at level 3 gives 150 before passives.
		this.unitData.maxHP = CDataBase.hero[this.unitData.index].hp * this.unitData.level;
		this.unitData.armor = CDataBase.hero[this.unitData.index].armor * this.unitData.level;
		this.unitData.power = CDataBase.hero[this.unitData.index].power * this.unitData.level;
		this.unitData.moveSpeed = CDataBase.hero[this.unitData.index].moveSpeed;
		// Passives are percentages: a value of 20 multiplies by 1.2.
		this.unitData.power *= 1m + CCommon.GetPassiveSkillCodeValue("hero_power") / 100m;
		this.unitData.armor *= 1m + CCommon.GetPassiveSkillCodeValue("hero_armor") / 100m;
		this.unitData.maxHP *= 1m + CCommon.GetPassiveSkillCodeValue("hero_hp") / 100m;
		this.unitData.moveSpeed *= 1f + (float)CCommon.GetPassiveSkillCodeValue("hero_speed") / 100f;
		// The rate passive is a percent, as for units: 2 adds 0.02 to the rate.
		this.unitData.criticalRate = 0.05f + (float)CCommon.GetPassiveSkillCodeValue("hero_criticalrate") / 100f;
		this.unitData.criticalDamage = 1.5m + CCommon.GetPassiveSkillCodeValue("hero_criticaldamage");
		decimal expStep = 0m;
		decimal needExp = 100m;
		// maxExp is 100 plus 40 times each step below the level, e.g. level 3 gives 100 + 0 + 40 +
		// 80 = 220.
		for (int i = 0; i < this.unitData.level; i++)
		{
			expStep = i * 40;
			needExp += expStep;
		}
		this.maxExp = needExp;
		decimal priceStep = 5000m;
		// Each skill starts at 5000 and adds a step that doubles per level, e.g. skill level 2
		// gives 5000 + 5000 + 10000 = 20000; the hero_skillprice percent then lowers it.
		for (int i = 0; i < this.skillLevel.Length; i++)
		{
			this.skillPrice[i] = 5000m;
			priceStep = 5000m;
			for (int j = 0; j < this.skillLevel[i]; j++)
			{
				this.skillPrice[i] += priceStep;
				priceStep *= 2.0m;
			}
			this.skillPrice[i] *= 1m - CCommon.GetPassiveSkillCodeValue("hero_skillprice") / 100m;
		}
	}

	public void LevelUp()
	{
		this.unitData.level += 1m;
		// The subtraction must come before Setting, which replaces maxExp with the next level's
		// value.
		this.curExp -= this.maxExp;
		this.Setting();
		CCommon.Save();
	}

	public decimal curExp;

	public decimal maxExp;

	public CPlayerUnit unitData = new CPlayerUnit();

	public int[] skillLevel = new int[6];

	public decimal[] skillPrice = new decimal[6];

	public decimal[] skillCoolTime = new decimal[6];

	public float[] skillActiveTime = new float[6];

	public float[] skillCoolTimeMax = new float[6];

	public float[] skillActiveTimeMax = new float[6];

	public decimal curHp;

	public decimal coolTime;

	public decimal coolTimeMax;
}
