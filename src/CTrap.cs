/*
 * A trap zone. Objects tagged "Player" entering its trigger are collected. While any are
 * collected, it ticks on the first frame and then every second, applying to each active one:
 * damage (direct, or over time via CUnitBase), speed and push rates, an optional floor drop and an
 * optional curse. With effectDelay above 0, Update alternates: after an idle effectDelay it runs
 * for effectTime, and the first frame already starts an idle phase.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CTrap : MonoBehaviour
{
	private void Start()
	{
	}

	private void Awake()
	{
		// Multiplies once per trap, so a trap enabled again keeps the difficulty's rate.
		if (CCommon.difficulty == enumDifficulty.normal)
		{
			// Other difficulties keep the inspector value.
			this.dotDamageRate *= 3f;
		}
		if (CCommon.difficulty == enumDifficulty.hard)
		{
			this.dotDamageRate *= 6f;
		}
	}

	private void Update()
	{
		if (this.effectDelay > 0f)
		{
			if (this.curEffectDelay > 0f)
			{
				this.curEffectDelay -= Time.smoothDeltaTime;
				return;
			}
			this.curEffectTime -= Time.smoothDeltaTime;
			if (this.curEffectTime < 0f)
			{
				this.curEffectTime = this.effectTime;
				this.curEffectDelay = this.effectDelay;
			}
		}
		if (this.damageTarget.Count > 0)
		{
			this.delay -= Time.smoothDeltaTime;
			if (this.delay <= 0f)
			{
				// With the unit_ignore_trap skill active, the check below lets only the current
				// hero object be affected.
				bool ignoreTrap = false;
				if (CCommon.GetActiveSkillCodeValue("unit_ignore_trap") > 0m)
				{
					ignoreTrap = true;
				}
				this.damageData.from = null;
				this.damageData.level = this.level;
				this.damageData.direction = 0f;
				this.damageData.push = false;
				// Power is 10 per level, e.g. level 2 with a rate of 1 on normal (tripled to 3)
				// gives 60.
				this.damageData.damage = this.power * (decimal)this.dotDamageRate;
				// A crit multiplier of 1.0 leaves damage unchanged even if CUnitBase's roll
				// passes.
				this.damageData.criticalRate = 0f;
				this.damageData.criticalDamage = 1.0m;
				int i = 0;
				int count = this.damageTarget.Count;
				while (i < count)
				{
					if (this.damageTarget[i].activeSelf)
					{
						if (!ignoreTrap || !(this.damageTarget[i] != CCommon.curHeroGameObject))
						{
							if (this.dotDamageRate > 0f)
							{
								// With dotDamageTime set, the unit ticks the damage itself once a
								// second and a burn effect lives for the same span; otherwise it
								// is one hit per trap tick.
								if (this.dotDamageTime > 0f)
								{
									CUnitBase unitBase = this.damageTarget[i].GetComponent<CUnitBase>();
									if (unitBase)
									{
										GameObject burnEffect = CEffectManager.instance.Create("Prefabs/Eft/eftPrefab_trap_burn", Vector3.zero, Vector3.one, this.damageTarget[i]);
										burnEffect.transform.localPosition = Vector3.zero;
										burnEffect.transform.localRotation = Quaternion.identity;
										UnityEngine.Object.Destroy(burnEffect, this.dotDamageTime);
										unitBase.DotDamageTime(this.damageData, this.dotDamageTime);
									}
								}
								else
								{
									// SendMessage reaches CUnitBase's protected SetDamage
									// regardless of access.
									this.damageTarget[i].SendMessage("SetDamage", this.damageData);
								}
							}
							// CUnitBase keeps each rate for 1 second, so resending every tick
							// holds it while inside; it lapses about a second after leaving.
							this.damageTarget[i].SendMessage("SetSpeedRate", this.speedRate);
							this.damageTarget[i].SendMessage("SetPushRate", this.pushRate);
							if (this.floorDown > 0)
							{
								this.damageTarget[i].SendMessage("FloorDown", this.floorDown);
							}
							if (this.curseTime > 0f)
							{
								CUnitBase unitBase = this.damageTarget[i].GetComponent<CUnitBase>();
								if (unitBase)
								{
									GameObject curseEffect = CEffectManager.instance.Create("Eft/eftPrefab_curse", Vector3.zero, Vector3.one, this.damageTarget[i]);
									curseEffect.transform.localPosition = new Vector3(0f, 0.2f, 0f);
									curseEffect.transform.localRotation = Quaternion.identity;
									UnityEngine.Object.Destroy(curseEffect, this.curseTime);
									unitBase.Curse(this.curseTime);
								}
							}
						}
					}
					i++;
				}
				// At most one inactive target is removed per tick because of the break; any others
				// go on later ticks.
				i = 0;
				count = this.damageTarget.Count;
				while (i < count)
				{
					if (!this.damageTarget[i].activeSelf)
					{
						this.damageTarget.RemoveAt(i);
						break;
					}
					i++;
				}
				this.delay = 1f;
			}
		}
	}

	/// <summary>
	/// For example, level 3 gives power 30.
	/// </summary>
	private void SetLevel(decimal _level)
	{
		this.level = _level;
		this.power = 10m * _level;
	}

	/// <summary>
	/// These empty receivers make bullet hits and damage messages sent to the trap do nothing.
	/// </summary>
	private void SetDamageByBullet(CDamageData _damageData)
	{
	}

	private void SetDamage(CDamageData _damageData)
	{
	}

	private void SetDamageToPlayer(GameObject go)
	{
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		// Only "Player" tags are collected, each at most once.
		if (!this.damageTarget.Contains(coll.gameObject) && coll.gameObject.CompareTag("Player"))
		{
			this.damageTarget.Add(coll.gameObject);
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		this.damageTarget.Remove(coll.gameObject);
	}

	public float speedRate = 1f;

	public float pushRate = 1f;

	public float dotDamageRate;

	public int floorDown;

	public float curseTime;

	public float effectTime = 3f;

	public float effectDelay;

	public float dotDamageTime;

	private decimal level;

	private decimal power;

	private float delay;

	private float curEffectDelay;

	private float curEffectTime;

	private CDamageData damageData = new CDamageData();

	private List<GameObject> damageTarget = new List<GameObject>();
}
