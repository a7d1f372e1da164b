/*
 * The player hero unit. Its per-frame upkeep, stats, damage and death differ from the base player.
 * Each frame it may heal once from a passive skill, may relocate if its floor is sealed, and pins
 * z at -2 before running base.Update. Stat multipliers are 1 plus summed active-skill percentages.
 * SetDamage can be fully blocked by god skills or turned into a heal by evasion. On death it
 * clears the global hero references, rolls a passive revive chance, and otherwise starts a
 * cooldown that grows with level.
 */
using UnityEngine;

public class CUnitHero : CUnitPlayer
{
	public int heroID;
	private float healTime = 0;
	public override void Start()
	{
		// isHero is set before base.Start runs.
		isHero = true;
		base.Start();
	}

	public override void Update()
	{
		healTime += Time.smoothDeltaTime;
		if (healTime >= 1)
		{
			// Keeps the leftover past one second: 1.3 becomes 0.3. At most one heal happens per
			// frame even if more time has piled up.
			healTime = healTime - 1 > 0 ? healTime - 1 : 0;
			if (CCommon.GetPassiveSkillCodeValue("hero_timeheal") > 0)
			    HealRate(CCommon.GetPassiveSkillCodeValue("hero_timeheal"));
		}
		CFloor tmpFloorData = CGameMode.instance.GetFloorData(curFloor);
		if (tmpFloorData != null && tmpFloorData.seal)
			CGameMode.instance.SetHero(CCommon.sealedFloor[(int)CCommon.difficulty, CCommon.curTowerIdx] + 1,new Vector2(transform.position.x,0));

		position.z = -2f;
		base.Update();
	}
	public override void SetPush(float push)
	{
		// Knockback is half of push times pushRate; for example, push 8 with pushRate 1 gives 4.
		pushBack = push * pushRate * 0.5f;
	}

	protected override void CheckEndLine()
	{
		if(isEndLineOver())
		{
			// The floor's base height: floor 1 gives -4.75, floor 3 gives -4.75+3.8 = -0.95. x is
			// placed at 2.772 opposite the facing direction.
			position.y = -4.75f + (curFloor - 1) * 1.9f;
			position.x = 2.772f * -direction;

			Vector3 tmpScale = transform.localScale;
			// The sprite is flipped to match, using scale as its magnitude.
			tmpScale.x	= -direction * scale;
			transform.localScale = tmpScale;
		}
	}

	protected override void DoWhenDie()
	{
		CCommon.curHeroClass = null;
		CCommon.curHeroGameObject = null;

		bool bRevive = false;

		// Heroes at level 10 or below skip both the revive roll and the cooldown.
		if (CCommon.hero[CCommon.curHeroIdx].unitData.level > 10)
		{
			// Level minus 10, clamped at 120: level 50 gives 40. A hero_cooltime of 25 cuts that
			// to 30, and the stored max becomes 1800.
			decimal cooltime = (CCommon.hero[CCommon.curHeroIdx].unitData.level - 10);
			if (cooltime > 120) cooltime = 120;

			cooltime *= 1m - (CCommon.GetPassiveSkillCodeValue("hero_cooltime") / 100m);
			decimal reviveChance = CCommon.GetPassiveSkillCodeValue("hero_revival") / 100m;
			// A hero_revival of 20 gives a 0.2 chance. On success no cooldown is started, but
			// coolTimeMax is still set below.
			if (Random.value <= (float)reviveChance)
			{
				CGameUI.instance.SetHeroArtifactReviveEft();
				bRevive = true;
			}
			else
			{
				CCommon.hero[CCommon.curHeroIdx].coolTime = CCommon.GetNextTickTime((float)cooltime * 60.0f);
			}
			CCommon.hero[CCommon.curHeroIdx].coolTimeMax = cooltime * 60m;
		}

		if (bRevive == false)
			CGameUI.instance.SetHeroDieEft();
	}

	public override decimal GetHPValue()
	{
		// Percentages add before dividing: hero_boost 10 and all_boost 20 give 1.3.
		return  1.0m + ((CCommon.GetActiveSkillCodeValue("hero_boost") +
						 CCommon.GetActiveSkillCodeValue("all_boost")) / 100m);
	}

	public override decimal GetArmorValue()
	{
		// The boost skills add to HP, armor and power alike, but not to the two speed values.
		return	1.0m + ((CCommon.GetActiveSkillCodeValue("hero_armor") +
						 CCommon.GetActiveSkillCodeValue("all_armor") +
						 CCommon.GetActiveSkillCodeValue("hero_boost") +
						 CCommon.GetActiveSkillCodeValue("all_boost")) / 100m);
	}

	public override decimal GetPowerValue()
	{
		return	1.0m + ((CCommon.GetActiveSkillCodeValue("hero_power") +
						 CCommon.GetActiveSkillCodeValue("all_power") +
						 CCommon.GetActiveSkillCodeValue("hero_boost") +
						 CCommon.GetActiveSkillCodeValue("all_boost")) / 100m);
	}

	public override float GetSpeedValue()
	{
		return	1.0f + (float)(CCommon.GetActiveSkillCodeValue("hero_speed") / 100m);
	}

	public override decimal GetAtkSpeedValue()
	{
		return	1.0m + ( CCommon.GetActiveSkillCodeValue("hero_atk_speed") / 100m );
	}

	protected override void SetDamage(CDamageData _damageData)
	{
		if (CCommon.GetActiveSkillCodeValue("hero_god") > 0) return;
		if (CCommon.GetActiveSkillCodeValue("all_god") > 0) return;

		// When evasion triggers (Random.value above 0.5), the hit is replaced by a heal of maxHP
		// times 1 plus the skill value over 100; a value of 50 heals 1.5 times maxHP.
		if(CCommon.GetActiveSkillCodeValue("hero_evasion_50") > 0 && Random.value > 0.5f)
		{
			decimal healRate = (CCommon.GetActiveSkillCodeValue("hero_evasion_50") / 100m) + 1.0m;
			Heal(maxHP * healRate);
			return;
		}

		base.SetDamage(_damageData);
	}

	protected override void DoWhenDeactive()
	{
		// On deactivation a tomb is taken from the pool at the hero's position and given unit
		// index -1 and the hero's floor.
		GameObject tombObject = CObjectPool.instance.GetObject(CGameMode.instance.GetHeroTombRes(), position, Quaternion.identity);

		tombObject.SendMessage("SetUnitIdx", -1);
		tombObject.SendMessage("SetFloor", curFloor);
	}
}
