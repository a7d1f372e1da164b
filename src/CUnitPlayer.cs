/*
 * Runs one friendly unit or the hero on the tower. It walks along its floor, turns onto the next
 * floor at each end line, and inside the play area either fires at monsters ahead or heals hurt
 * allies. OnTriggerEnter2D deals contact damage and asks the monster to strike back. SetDamage
 * applies incoming hits and handles invulnerability and damage-return skills. Throw and Summon
 * start once-a-second invokes that run until their count is used up, and OnDisable cancels them.
 * SetLevel and DoWhenDie keep CCommon.unitCnt in step through unitIdx, and the Get*Value overrides
 * turn active-skill percentages into multipliers.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUnitPlayer : CUnitBase 
{
	/// <summary>
	/// Slot in CCommon.unitCnt, set by SetLevel. It is -1 for summons and before SetLevel runs.
	/// </summary>
	private int unitIdx = -1;

	/// <summary>
	/// While this is positive, Update skips everything, base.Update included.
	/// </summary>
	private float moveDelayTime;

	// Throw Skill
	private float throwTime;
	private string throwPrefabName;
	private decimal throwPowerRate = 1.0m;

    // Summon Skill
    private float summonTime;
    private string summonPrefabName;
    private decimal summonRate;

	public override void Start () 
	{
		base.Start();
	}

    public override void OnEnable()
    {
        base.OnEnable();
    }
    // 이펙트에서 쏘는 탄에 영향을 받음..
    // 이펙트에서 invoke되며, 이펙트가 삭제될 때, invoke가 멈추지 않음.
    // 따라서, 디세이블이 될때 invoke를 중지시킴.
    // 모든 유닛의 디세이블 상황에서 invoke를 중지시켜야 함.
    void OnDisable()
    {
        CancelInvoke();
    }

    protected bool isEndLineOver()
    {
        // The end line is at x = ±2.8 on the side the unit walks toward: a unit walking right is
        // over it only past 2.8.
        if(direction > 0)
        {
            if(position.x > 2.8f)
            {
                return true;
            }
        }
        else
        {
            if(position.x < -2.8f)
            {
                return true;
            }
        }
        return false;
    }

	protected virtual void CheckEndLine()
	{
        if (isEndLineOver() == true)
		{
            // At the tower's top floor, floor and direction stay the same, so the unit is put back
            // at the start of that floor and walks it again.
            if(curFloor < CCommon.curTowerData.maxFloor)
            {
                curFloor++;
                direction = -direction;
            }

            // Records the highest floor reached for each difficulty and tower.
            if (CCommon.maxFloor[(int)CCommon.difficulty, CCommon.curTowerIdx] < curFloor)
            {
                CCommon.maxFloor[(int)CCommon.difficulty, CCommon.curTowerIdx] = curFloor;
            }

			// Floors are 1.9 units apart starting at -4.75: floor 1 sits at -4.75, floor 3 at
			// -0.95. The new x is just inside the end line behind the unit, so walking left after
			// the turn puts it at 2.772.
			position.y = -4.75f + ((curFloor - 1) * 1.9f);
            position.x = (2.772f * -direction);

			Vector3 scale = transform.localScale;
			scale.x = -direction * 2.0f;
			transform.localScale = scale;
		}
	}

	protected override void DoWhenDie()
	{
		base.DoWhenDie();
        CSoundManager.instance.Create(enumSound.die_unit, transform.position, 1);

		// Undoes the count added in SetLevel, using the same unitIdx; a summon (-1) has no slot.
		if (unitIdx >= 0) CCommon.unitCnt[unitIdx]--;
	}

	private void SetMoveDelay(float t)
	{
		moveDelayTime = t;
	}

	protected override void DoWhenDeactive()		// 부활 타이머에 들어갈 때
	{
		// A pooled tomb takes the unit's place and is given its unitIdx and floor by message.
		GameObject go = CObjectPool.instance.GetObject(CGameMode.instance.GetTombRes(), position, Quaternion.identity);
		go.SendMessage("SetUnitIdx", unitIdx);
		go.SendMessage("SetFloor", curFloor);
	}

    public void Throw(string prefabName, float time, decimal powerRate)
    {
        // The time counts whole calls: a value of 3 throws at 0, 1 and 2 s, and later invokes
        // return at once.
        throwTime = time;
        throwPrefabName = prefabName;
        throwPowerRate = powerRate;
        InvokeRepeating("UpdateThrow", 0.0f, 1.0f);
    }

    public void UpdateThrow()
    {
        if(throwTime <= 0)
        {
            return;
        }
        throwTime--;

        GameObject[] arrList;
        arrList = CContainerUtil.FindGameObjectsWithTag("Monster");
        {
            for (int i = 0; i < arrList.Length; i++)
            {
                if(arrList[i].activeSelf == false) continue;

                CUnitMonster monster = arrList[i].GetComponent<CUnitMonster>();

                if (monster == null)
                {
                    continue;
                }
                if (monster.IsDead() == true)
                {
                    continue;
                }

                // Targets the first active, living monster within one floor of the current hero,
                // not of this unit. At most one bullet is thrown per tick.
                if(System.Math.Abs(monster.GetFloor() - CCommon.curHeroClass.GetFloor()) <= 1)
                {
                    GameObject go = CEffectManager.instance.Create(throwPrefabName, transform.position, Vector3.one, null);
                    CGuideBullet bullet = (CGuideBullet)go.GetComponent(typeof(CGuideBullet));

                    // Damage is power times the skill power multiplier times throwPowerRate, for
                    // example 100 × 1.2 × 0.5 = 60.
                    bullet.Init(this.gameObject, level, power * GetPowerValue() * throwPowerRate, direction, true, criticalRate, criticalDamage, false);
                    bullet.SetTarget(arrList[i]);
                        
                    break;
                }
            }
        }
    }

    public void Summon(string prefabName, float time, decimal rate)
    {
        summonTime = time;
        summonPrefabName = prefabName;
        summonRate = rate;
        InvokeRepeating("UpdateSummon", 0.0f, 1.0f);
    }

    public void UpdateSummon()
    {
        if (summonTime <= 0)
        {
            return;
        }
        summonTime--;

		// The summon is created far off-screen and moved onto this unit only after its stats and
		// floor are set.
		Vector3 pos = new Vector3(999999, 9999999, 0);
		GameObject go = CEffectManager.instance.Create(summonPrefabName, pos, Vector3.one, null);
        CUnitPlayer unit = go.GetComponent<CUnitPlayer>();
		// A summon scales power, armor and HP by summonRate, keeps everything else, and is not
		// counted in unitCnt (index -1).
		unit.SetLevel(level, power * summonRate, armor * summonRate, maxHP * summonRate, moveSpeed, criticalRate, criticalDamage, -1);
		unit.SetFloor(curFloor);
        go.transform.position = transform.position;

        Debug.Log("UpdateSummon");
    }

    public void DoAction()
    {
        // Nothing happens while the attack or heal cooldown runs.
        if (coolTime > 0)
        {
            return;
        }

        // 원거리유닛
        if (type == enumUnitType.bulletFire)
        {
            CFloor floor = CGameMode.instance.GetFloorData(curFloor);

            if (floor != null)
            {
                List<GameObject> arrList = floor.GetMonster();

                // Picks the first active, living monster on this floor that is ahead in the
                // walking direction and at most 2 units away. Only one bullet is fired per action.
                for (int i = 0; i < arrList.Count; i++)
                {
                    if (arrList[i].activeSelf == false)
                    {
                        continue;
                    }

                    CUnitMonster monster = arrList[i].GetComponent<CUnitMonster>();

                    if (monster == null)
                    {
                        continue;
                    }
                    if (monster.IsDead() == true)
                    {
                        continue;
                    }

                    if (direction > 0)
                    {
                        // 같은 방향 확인
                        if (position.x > arrList[i].transform.position.x)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (position.x < arrList[i].transform.position.x)
                        {
                            continue;
                        }
                    }

                    if (Mathf.Abs(position.x - arrList[i].transform.position.x) > 2)
                    {
                        continue;
                    }

                    decimal push = 1.0m;
                    if (isHero == true)
                    {
                        if (CCommon.GetActiveSkillCodeValue("hero_bullet_push") > 0)
                        {
                            // A hero_bullet_push value of 50 raises damage to 1.5 times.
                            push = 1.0m + (CCommon.GetActiveSkillCodeValue("hero_bullet_push") / 100.0m);
                        }
                    }

                    Vector3 pos = transform.position;
                    pos.y += 0.25f;
                    GameObject go = CObjectPool.instance.GetObject(bulletObj, pos, Quaternion.identity);
                    CBullet bullet = (CBullet)go.GetComponent(typeof(CBullet));
                    // 처음 데미지에 푸시값을 넣어서, 일반유닛은 일반처럼, 슈퍼맨은 슈퍼맨처럼 작동함
                    bullet.Init(this.gameObject, level, power * GetPowerValue() * push, direction, true, criticalRate, criticalDamage, true);

                    if (isHero == true)
                    {
                        // Hero-only bullet upgrades are pierce, splash (which also pierces) and
                        // push. Each is switched on by its active skill value being above zero.
                        if (CCommon.GetActiveSkillCodeValue("hero_pierce") > 0)
                        {
                            bullet.SetPierce();
                        }
                        if (CCommon.GetActiveSkillCodeValue("hero_bullet_bomb") > 0)
                        {
                            bullet.SetPierce();
                            bullet.SetSplash(CCommon.GetActiveSkillCodeValue("hero_bullet_bomb") / 100.0m);
                        }
                        if (CCommon.GetActiveSkillCodeValue("hero_bullet_push") > 0)
                        {
                            bullet.SetPush();
                        }
                    }

                    // Cooldown shrinks with attack speed, so a multiplier of 1.5 gives 1.0 s. The
                    // unit also stands still for the whole cooldown.
                    coolTime = (1.5f / (float)GetAtkSpeedValue());
                    dontMoveTIme = coolTime;
                    break;
                }
            }
        }
        // 힐러
        if (type == enumUnitType.healer)
        {
            // Heals the first living unit with the same tag on this floor whose HP rate is at most
            // 0.7, by this unit's power. Cooldown is 1.5 s and movement pauses for 0.75 s.
            foreach (CUnitBase unit in CContainerUtil.GetUnitBaseWithTag(gameObject.tag))
            {
                if (unit == null) continue;
                if (unit.IsDead() == true) continue;
                if (unit.GetFloor() != curFloor) continue;
                if (unit.GetHPRate() > 0.7f)
                {
                    continue;
                }
                unit.Heal(power);
                coolTime = 1.5f;
                dontMoveTIme = coolTime / 2;

                Vector3 vect = transform.position;
                vect.y += 0.2f;
                CEffectManager.instance.Create(enumEffect.heal, vect, Vector3.one / 2, null);
                break;
            }
        }
    }

	public void SetLevel(decimal _level, decimal _power, decimal _armor, decimal _maxHP, float _moveSpeed, float _criticalRate, decimal _criticalDamage, int _unitIdx)
	{
		level = _level;
		// HP starts full at the new maximum.
		maxHP = curHP = _maxHP;
		armor = _armor;
		power = _power;
		moveSpeed = _moveSpeed;
        criticalRate = _criticalRate;
        criticalDamage = _criticalDamage;
        unitIdx = _unitIdx;

		// A summon passes -1 and has no slot in unitCnt.
		if (unitIdx >= 0) CCommon.unitCnt[unitIdx]++;
	}

    public override void Update()
    {
        if (moveDelayTime > 0.0f)
        {
            moveDelayTime -= Time.smoothDeltaTime;
            return;
        }
        
        base.Update();

        if (deadTime > 0)
        {
            if (position.x > 1.96f)
            {
                position.x = 1.96f;
            }
            if (position.x < -1.96f)
            {
                position.x = -1.96f;
            }
            return;
        }

        // Acts only inside x = ±2.24, so units near an end line walk on without shooting or
        // healing.
        if (position.x > -2.24f && position.x < 2.24f)
        {
            DoAction();
        }
        // 넉백드로 밀려났을 때, 후딜레이를 해주면 너무 멀리 밀려남..
        // 따라서, 히트리액션 중에는 후딜레이를 해주지 않는다.
        if (hitReaction > 0)
        {
            ApplyPosToTransform();
            return;
        }
        if (dontMoveTIme <= 0)
        {
            // Speed is moveSpeed times the unit_speed multiplier times speedRate. While
            // dontMoveTIme is positive, the unit stands and that timer runs down instead.
            position.x += (direction * (moveSpeed * GetSpeedValue())) * Time.smoothDeltaTime * speedRate;
        }
        else dontMoveTIme -= Time.smoothDeltaTime;
        


        // Cooldown only runs down outside hit reaction, because that branch returns earlier.
        if (coolTime > 0)
        {
            coolTime -= Time.smoothDeltaTime;
        }

        // The end-line check runs after movement, so a unit that crosses a line this frame turns
        // before its transform is updated.
        CheckEndLine();

        ApplyPosToTransform();
    }

    protected virtual void OnTriggerEnter2D(Collider2D coll)
    {
		// No contact damage while dead, during hit reaction, or against an inactive object.
		if (curHP <= 0)
		{
			return;
		}

        if (hitReaction > 0)
        {
            return;
        }

        if(coll.gameObject.activeSelf == false)
        {
            return;
        }

		damageData.from = gameObject;
        damageData.level = level;
		damageData.direction = direction;
		damageData.damage = power * GetPowerValue();
        damageData.hero = isHero;
        damageData.criticalRate = criticalRate;
        damageData.criticalDamage = criticalDamage;

        // A curse halves contact damage. Healers also divide by 20, so a cursed healer with 100
        // power and a power multiplier of 1 deals 2.5.
        if (curseTime > 0)
        {
            damageData.damage /= 2.0m;
        }

        if (type == enumUnitType.healer)
            damageData.damage /= 20.0m;

		coll.gameObject.SendMessage("SetDamage", damageData);
        // The second message lets a monster answer through its SetDamageToPlayer, hitting this
        // unit back.
        coll.gameObject.SendMessage("SetDamageToPlayer", gameObject);
    }

	protected override void SetDamage(CDamageData _damageData)
	{
        // Either invulnerability skill skips the hit entirely: no damage, no number, no return.
        if (CCommon.GetActiveSkillCodeValue("unit_god") > 0)
        {
            return;
        }
        if (CCommon.GetActiveSkillCodeValue("all_god") > 0)
        {
            return;
        }
		base.SetDamage(_damageData);

        Vector3 pos = transform.position;
        pos.y += 0.4f;
        CDamageNumberManager.instance.Create(lastDamage, pos, Color.red);

        // Sends the raw incoming damage times (1 + percent / 100) back to the attacker, so 80
        // damage with all_damage_return 25 returns 100.
        decimal returnRate = CCommon.GetActiveSkillCodeValue("all_damage_return");
        if (returnRate > 0 && _damageData.from != null)
        {
            returnRate = 1m + (returnRate / 100.0m);

            if (damageData.from != null)
            {
                damageData.from = gameObject;
                damageData.level = level;
                damageData.direction = direction;
                damageData.damage = _damageData.damage * returnRate;
                damageData.hero = isHero;
                damageData.criticalRate = criticalRate;
                damageData.criticalDamage = criticalDamage;
                _damageData.from.SendMessage("SetDamage", damageData);
            }
        }
	}

	public override void SetFloor(int _floor)
	{
		curFloor = _floor;
        Vector3 scale = new Vector3(2.0f, 2.0f, 2.0f);

        // Odd floors walk right from x = -2.8 and even floors walk left from x = 2.8. The sprite's
        // x scale is -2 when facing right.
        if ((curFloor % 2) == 1)
        {
            scale.x = -2.0f;
			direction = 1;
        }
        else
        {
            scale.x = 2.0f;
			direction = -1;
        }
		transform.localScale = scale;

        position = new Vector3(2.8f, -4.75f, 0.0f);
        if ((curFloor % 2) == 0)
        {
            position.x = 2.8f;
        }
        else
        {
            position.x = -2.8f;
        }
        position.y = -4.75f + ((curFloor - 1) * 1.9f);
	}

	public override float GetSpeedValue()
	{
		// Each multiplier is 1 plus its summed skill percentages over 100, so unit_power 10 plus
		// all_boost 5 gives a power multiplier of 1.15.
		return 1.0f + (float)(CCommon.GetActiveSkillCodeValue("unit_speed") / 100.0m);
	}

	public override decimal GetHPValue()
	{
		// HP uses only the two boost skills, while armor and power add their own skills to the
		// same boosts.
		return 1.0m + ((CCommon.GetActiveSkillCodeValue("unit_boost") + CCommon.GetActiveSkillCodeValue("all_boost")) / 100.0m);
	}

	public override decimal GetArmorValue()
	{
		return 1.0m + ((CCommon.GetActiveSkillCodeValue("unit_armor") + CCommon.GetActiveSkillCodeValue("all_armor") + CCommon.GetActiveSkillCodeValue("unit_boost") + CCommon.GetActiveSkillCodeValue("all_boost")) / 100.0m);
	}

	public override decimal GetPowerValue()
	{
		return 1.0m + ((CCommon.GetActiveSkillCodeValue("unit_power") + CCommon.GetActiveSkillCodeValue("all_power") + CCommon.GetActiveSkillCodeValue("unit_boost") + CCommon.GetActiveSkillCodeValue("all_boost")) / 100.0m);
	}

	public override decimal GetAtkSpeedValue()
	{
		return 1.0m + (CCommon.GetActiveSkillCodeValue("unit_atk_speed") / 100.0m);
	}

    public override decimal GetDamageRate()
    {
        // Here the percentage is subtracted: unit_damage 20 gives 0.8.
        return 1.0m - (CCommon.GetActiveSkillCodeValue("unit_damage") / 100.0m);
    }
}
