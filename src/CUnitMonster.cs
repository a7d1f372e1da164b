/*
 * Drives one enemy through two modes: idle wanders in short random steps until a player comes
 * near, and attack walks toward the players on its floor. SetLevel scales stats for rare elites
 * and for difficulty. DoWhenDie pays out gold or a gem, experience and boss-clear state, then
 * removes the monster from its floor. Each frame Update runs the current mode, clamps x and
 * applies the position to the transform.
 */
using UnityEngine;

public class CUnitMonster : CUnitBase	
{
	protected enum enumMode
	{
		idle,
		attack,
	}

	protected enumMode	mode;

	protected float		aiTime;
	// Must Valuetype:float
	protected float		aiValue;

	private float blinkTime;

	protected bool	isBoss;

    private CGaugeBase gauge;
    protected float powerMulti = 1.0f;

	public override void Start () 
	{
		base.Start();
        gauge = GetComponentInChildren<CGaugeBase>();
	}

	protected void SetMode(enumMode _mode)
	{
		mode = _mode;
		aiTime = 0;
		aiValue = 0;
	}

	private void Update_Idle()
	{
		// Distance to the nearest player on this floor that starts an attack: 2 units normally, 5
		// for a boss.
		float range = 2.0f;
		if (isBoss)
		{
			range = 5.0f;
		}

		if (CCommon.CheckClosetPlayerDist(curFloor, transform.position.x, range) == true)
		{
			SetMode(enumMode.attack);
            return;
		}

		if (isBoss == true)
			return;

		// aiValue 0 means resting and 1 means walking. When the timer ends at rest, a random
		// direction is chosen and the monster walks for 0.1 to 0.5 s. When it ends while walking,
		// the monster rests for 3 to 8 s.
		if (aiTime > 0)
		{
			if (aiValue == 1)
			{
				position.x += (direction * moveSpeed) * Time.smoothDeltaTime;
			}
			aiTime -= Time.smoothDeltaTime;
		}
		else
		{
			if (aiValue == 0)
			{
				if (Random.value > 0.5f)
				{
					SetDirection(1);
				}
				else
				{
					SetDirection(-1);
				}
				aiValue = 1;
				aiTime = Random.Range(0.1f, 0.5f);
			}
			else
			{
				aiValue = 0;
				aiTime = Random.Range(3.0f, 8.0f);
			}
		}
	}
	protected virtual void Update_Attack()
	{
		if (aiValue == 0)
		{
            // Faces right on even floors and left on odd ones, opposite to the direction SetFloor
            // gives players there, so it walks toward them.
            if ((curFloor % 2) == 0)
            {
                SetDirection(1);
            }
            else
            {
                SetDirection(-1);
            }
			aiValue = 1;
		}

		if ((hitReaction <= 0) && (coolTime <= 0))
		{
			position.x += (direction * moveSpeed) * Time.smoothDeltaTime;
		}

		// Returns to idle once no player is within 2 units; this radius is the same for bosses.
		if (CCommon.CheckClosetPlayerDist(curFloor, transform.position.x, 2.0f) == false)
		{
			SetMode(enumMode.idle);
		}
	}
	
	public override void Update () 
	{
		base.Update();

		if (deadTime > 0)
		{
			return;
		}

        if(gauge != null)
        {
            // Fills the health bar with the remaining HP fraction, for example 30 of 120 HP shows
            // 0.25.
            gauge.UpdateGauge((float)curHP / (float)maxHP);
        }

		switch (mode)
		{
			case enumMode.idle:
				Update_Idle();
				break;
			case enumMode.attack:
				Update_Attack();
				break;
		}
		if (position.x > 1.96f)
		{
			position.x = 1.96f;
		}
		if (position.x < -1.96f)
		{
			position.x = -1.96f;
		}

        ApplyPosToTransform();

        // 강한몹
        if(scale > 2.0f)
        {
            // Only elites reach scale 3. The sine keeps green between 0.5 and 1.0 and blue between
            // 0.45 and 0.95, cycling about every 0.26 s.
            blinkTime += Time.smoothDeltaTime;

            SpriteRenderer sprRenderer = gameObject.GetComponent<SpriteRenderer>();
            Color colSprRenderer = sprRenderer.color;
            colSprRenderer.g = (Mathf.Sin(blinkTime * 24.0f) / 4.0f) + 0.75f;
            colSprRenderer.b = (Mathf.Sin(blinkTime * 24.0f) / 4.0f) + 0.7f;

            sprRenderer.color = colSprRenderer;
        }
	}

	public override void OnEnable ()
	{
		SetMode(enumMode.idle);
		base.OnEnable();
	}

	protected void SetDirection(int d)
	{
		Vector3 scale = new Vector3(this.scale, this.scale, this.scale);
		// The sprite's x scale is the negative of the direction: facing right (d = 1) at scale 2
		// gives an x scale of -2.
		scale.x *= -d;
		direction = d;
		transform.localScale = scale;
	}

	public override void SetLevel(decimal _level, decimal _power, decimal _armor, decimal _maxHP, float _moveSpeed, float _criticalRate, decimal _criticalDamage)
	{
		base.SetLevel(_level, _power, _armor, _maxHP, _moveSpeed, _criticalRate, _criticalDamage);

        // A non-boss above floor 10 has a 5% chance to become an elite: triple power, armor and
        // HP, drawn at scale 3, with powerMulti 5 raising its rewards.
        if (isBoss == false && Random.value < 0.05f && curFloor > 10)
        {
            power *= 3m;
            armor *= 3m;
            maxHP *= 3m;
            curHP *= 3m;

            scale = 3.0f;
            powerMulti = 5.0f;
        }
        else
        {
            scale = 2.0f;
        }

        // Difficulty stacks on the elite bonus and also raises level, which feeds coin and
        // experience. An elite on hard ends with 18 times base power.
        if(CCommon.difficulty == enumDifficulty.normal)
        {
            level *= 3m;
            power *= 3m;
            armor *= 3m;
            maxHP *= 3m;
            curHP *= 3m;
        }
        if (CCommon.difficulty == enumDifficulty.hard)
        {
            level *= 6m;
            power *= 6m;
            armor *= 6m;
            maxHP *= 6m;
            curHP *= 6m;
        }
	}

    protected override void DoWhenDie()
    {
        base.DoWhenDie();

        if (isBoss == true)
        {
            deadTime = 0.001f;
        }

        // Only elites can drop a gem, at a 0.05% chance. Every other death drops gold from the
        // level table times powerMulti.
        if(powerMulti > 1.0f && Random.value < 0.0005f)
        {
            CItemManager.instance.CreateGem(transform.position);
        }
        else
        {
            decimal coin = CGameMode.instance.GetCoinDropByLevel(level) * (decimal)powerMulti;
            CItemManager.instance.CreateGold(transform.position, coin);
        }
        CSoundManager.instance.Create(enumSound.die_monster, transform.position, 1);

        if(CCommon.curHeroClass != null)
        {
            decimal expLevel = 1.0m;
            // A monster below the hero's level gives 10% less experience per level of gap, floored
            // at 1%: a gap of -3 gives 0.7, and -12 gives 0.01.
            decimal levelGap = level - CCommon.hero[CCommon.curHeroIdx].unitData.level;
            if(levelGap < 0)
            {
                expLevel += levelGap / 10.0m;
                if(expLevel <= 0.01m)
                {
                    expLevel = 0.01m;
                }
            }
            decimal exp = level * expLevel * (decimal)powerMulti;
            if(CCommon.boostExpTime > 0.0f)
            {
                exp *= 1.3m;
            }

            if(CCommon.GetPassiveSkillCodeValue("hero_expother") > 0)
            {
                // Other heroes with a nonzero level and a finished cooldown each receive this
                // percentage on top. The current hero's share is not reduced, and each hero levels
                // up at most once per kill.
                decimal dist = exp * (CCommon.GetPassiveSkillCodeValue("hero_expother") / 100.0m);
                for (int i = 0; i < CCommon.hero.Count; i++)
                {
                    if (i == CCommon.curHeroIdx) continue;
                    if (CCommon.hero[i].unitData.level == 0) continue;
                    if (!CCommon.CanUseByTicks(CCommon.hero[i].coolTime)) continue;

                    CCommon.hero[i].curExp += dist;
                    if (CCommon.hero[i].curExp >= CCommon.hero[i].maxExp)
                        CCommon.hero[i].LevelUp();
                }
            }

            CCommon.hero[CCommon.curHeroIdx].curExp += exp;
            if (CCommon.hero[CCommon.curHeroIdx].curExp >= CCommon.hero[CCommon.curHeroIdx].maxExp)
            {
                // After a level-up, the active combat unit is re-leveled from the updated hero
                // data so that its stats match.
                CCommon.hero[CCommon.curHeroIdx].LevelUp();
                CCommon.curHeroClass.SetLevel(CCommon.hero[CCommon.curHeroIdx].unitData.level, CCommon.hero[CCommon.curHeroIdx].unitData.power, CCommon.hero[CCommon.curHeroIdx].unitData.armor, CCommon.hero[CCommon.curHeroIdx].unitData.maxHP, CCommon.hero[CCommon.curHeroIdx].unitData.moveSpeed, CCommon.hero[CCommon.curHeroIdx].unitData.criticalRate, CCommon.hero[CCommon.curHeroIdx].unitData.criticalDamage);
                CEffectManager.instance.Create(enumEffect.lvupLight, CCommon.curHeroGameObject.transform.position, Vector3.one, CCommon.curHeroGameObject);

                CGameUI.instance.ActiveLvUpEft();
            }
        }

        CFloor floor = CGameMode.instance.GetFloorData(curFloor);
        floor.DeleteMonster(this.gameObject);

        if(isBoss == true)
        {
            CCommon.isClear = true;
            CGameUI.instance.InvokeActiveResultUI();
        }
    }

	protected override void SetDamage(CDamageData _damageData)
	{
		base.SetDamage(_damageData);

        Vector3 pos = transform.position;
        pos.y += 0.4f;
        CDamageNumberManager.instance.Create(lastDamage, pos, Color.white);

        // 캐릭터와 소환수 체력은 별개로 계산함.
        if (_damageData.hero == true)
        {
            // Every other Player-tagged unit heals by this percentage of the damage just taken:
            // 200 damage at a value of 10 heals each unit by 20.
            if(CCommon.GetActiveSkillCodeValue("hero_hit_to_unit") > 0)
            {
                decimal heroHealDmg = lastDamage * (CCommon.GetActiveSkillCodeValue("hero_hit_to_unit") / 100.0m);
                GameObject[] arrPlayerForCalcDist;
                arrPlayerForCalcDist = CContainerUtil.FindGameObjectsWithTag("Player");
                {
                    for (int i = 0; i < arrPlayerForCalcDist.Length; i++)
                    {
                        if (arrPlayerForCalcDist[i] == CCommon.curHeroGameObject) continue;
                        CUnitPlayer player = arrPlayerForCalcDist[i].GetComponent<CUnitPlayer>();
                        if (player != null)
                            player.Heal(heroHealDmg);
                    }
                }
            }
        }
	}

    protected void SetDamageToPlayer(GameObject go)
    {
		// Reached from a player's OnTriggerEnter2D through SendMessage, so contact damages both
		// sides.
		damageData.from = gameObject;
        damageData.level = level;
		damageData.direction = direction;
		damageData.damage = power * GetPowerValue();
        damageData.criticalRate = criticalRate;
        damageData.criticalDamage = criticalDamage;
		go.SendMessage("SetDamage", damageData);
    }
}
