using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x02000252 RID: 594
public class CTrap : MonoBehaviour
{
	// Token: 0x06001C0F RID: 7183
	private void Start()
	{
	}

	// Token: 0x06001C10 RID: 7184
	private void Awake()
	{
		// Multiplies once per trap, so a trap enabled again keeps the difficulty's rate.
		if (CCommon.difficulty == enumDifficulty.normal)
		{
			this.dotDamageRate *= 3f;
		}
		if (CCommon.difficulty == enumDifficulty.hard)
		{
			this.dotDamageRate *= 6f;
		}
	}

	// Token: 0x06001C11 RID: 7185
	private void Update()
	{
		// With a delay set, the trap alternates delay and active periods; during the delay Update
		// returns before dealing damage.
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
			// Effects tick once per second while at least one target stands inside.
			this.delay -= Time.smoothDeltaTime;
			if (this.delay <= 0f)
			{
				bool flag = false;
				if (CCommon.GetActiveSkillCodeValue("unit_ignore_trap") > 0m)
				{
					flag = true;
				}
				this.damageData.from = null;
				this.damageData.level = this.level;
				this.damageData.direction = 0f;
				this.damageData.push = false;
				this.damageData.damage = this.power * (decimal)this.dotDamageRate;
				this.damageData.criticalRate = 0f;
				this.damageData.criticalDamage = 1.0m;
				int i = 0;
				int count = this.damageTarget.Count;
				while (i < count)
				{
					if (this.damageTarget[i].activeSelf)
					{
						// With the ignore-trap skill active, only the current hero is still
						// affected.
						if (!flag || !(this.damageTarget[i] != CCommon.curHeroGameObject))
						{
							if (this.dotDamageRate > 0f)
							{
								// A DOT time hands the damage to the unit's per-second tick and
								// shows a burn effect for that long; otherwise it hits now.
								if (this.dotDamageTime > 0f)
								{
									CUnitBase component = this.damageTarget[i].GetComponent<CUnitBase>();
									if (component)
									{
										GameObject gameObject = CEffectManager.instance.Create("Prefabs/Eft/eftPrefab_trap_burn", Vector3.zero, Vector3.one, this.damageTarget[i]);
										gameObject.transform.localPosition = Vector3.zero;
										gameObject.transform.localRotation = Quaternion.identity;
										UnityEngine.Object.Destroy(gameObject, this.dotDamageTime);
										component.DotDamageTime(this.damageData, this.dotDamageTime);
									}
								}
								else
								{
									this.damageTarget[i].SendMessage("SetDamage", this.damageData);
								}
							}
							// Slow and push rates are sent every tick and last one second on the
							// unit, so leaving the trap lifts them shortly after.
							this.damageTarget[i].SendMessage("SetSpeedRate", this.speedRate);
							this.damageTarget[i].SendMessage("SetPushRate", this.pushRate);
							if (this.floorDown > 0)
							{
								this.damageTarget[i].SendMessage("FloorDown", this.floorDown);
							}
							if (this.curseTime > 0f)
							{
								CUnitBase component2 = this.damageTarget[i].GetComponent<CUnitBase>();
								if (component2)
								{
									GameObject gameObject2 = CEffectManager.instance.Create("Eft/eftPrefab_curse", Vector3.zero, Vector3.one, this.damageTarget[i]);
									gameObject2.transform.localPosition = new Vector3(0f, 0.2f, 0f);
									gameObject2.transform.localRotation = Quaternion.identity;
									UnityEngine.Object.Destroy(gameObject2, this.curseTime);
									component2.Curse(this.curseTime);
								}
							}
						}
					}
					i++;
				}
				i = 0;
				count = this.damageTarget.Count;
				while (i < count)
				{
					// Only the first inactive target is removed per tick; others wait for later
					// ticks.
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

	// Token: 0x06001C12 RID: 7186
	private void SetLevel(decimal _level)
	{
		this.level = _level;
		// Trap power is 10 per level, times the difficulty-scaled DOT rate.
		this.power = 10m * _level;
	}

	// Token: 0x06001C13 RID: 7187
	private void SetDamageByBullet(CDamageData _damageData)
	{
	}

	// Token: 0x06001C14 RID: 7188
	private void SetDamage(CDamageData _damageData)
	{
	}

	// Token: 0x06001C15 RID: 7189
	private void SetDamageToPlayer(GameObject go)
	{
	}

	// Token: 0x06001C16 RID: 7190
	private void OnTriggerEnter2D(Collider2D coll)
	{
		// Only objects tagged Player are tracked, and each only once.
		if (!this.damageTarget.Contains(coll.gameObject) && coll.gameObject.CompareTag("Player"))
		{
			this.damageTarget.Add(coll.gameObject);
		}
	}

	// Token: 0x06001C17 RID: 7191
	private void OnTriggerExit2D(Collider2D coll)
	{
		this.damageTarget.Remove(coll.gameObject);
	}

	// Token: 0x040022AA RID: 8874
	public float speedRate = 1f;

	// Token: 0x040022AB RID: 8875
	public float pushRate = 1f;

	// Token: 0x040022AC RID: 8876
	public float dotDamageRate;

	// Token: 0x040022AD RID: 8877
	public int floorDown;

	// Token: 0x040022AE RID: 8878
	public float curseTime;

	// Token: 0x040022AF RID: 8879
	public float effectTime = 3f;

	// Token: 0x040022B0 RID: 8880
	public float effectDelay;

	// Token: 0x040022B1 RID: 8881
	public float dotDamageTime;

	// Token: 0x040022B2 RID: 8882
	private decimal level;

	// Token: 0x040022B3 RID: 8883
	private decimal power;

	// Token: 0x040022B4 RID: 8884
	private float delay;

	// Token: 0x040022B5 RID: 8885
	private float curEffectDelay;

	// Token: 0x040022B6 RID: 8886
	private float curEffectTime;

	// Token: 0x040022B7 RID: 8887
	private CDamageData damageData = new CDamageData();

	// Token: 0x040022B8 RID: 8888
	private List<GameObject> damageTarget = new List<GameObject>();
}
