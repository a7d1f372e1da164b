/*
 * Base for units. SetLevel sets HP, armor, power and crit values. Update moves a logical position
 * field for push-back and the death hop; subclasses write it to the transform with
 * ApplyPosToTransform. SetDamage resolves hits from defense rate, curse, the damage-rate hook and
 * a crit roll. Slow, push rate and curse count down in Update, and damage over time ticks once a
 * second through InvokeRepeating. On death the unit greys, hops for 0.8 s, then deactivates and
 * calls DoWhenDeactive.
 */
using System;
using UnityEngine;

public class CUnitBase : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void OnEnable()
	{
		// Death, reaction and trap timers are reset because units are pooled and reused.
		this.deadTime = 0f;
		this.deadJumpValue = 0f;
		this.deadOrgPosY = 0f;
		this.colliderOffTime = 0f;
		this.hitReaction = 0f;
		this.pushBack = 0f;
		this.dotDamageTime = 0f;
		this.curseTime = 0f;
		this.speedRate = 1f;
		this.speedRateTime = 0f;
		this.pushRate = 1f;
		this.pushRateTime = 0f;
		base.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		base.GetComponent<SpriteRenderer>().color = Color.white;
		this.position = base.transform.position;
		// Started on every enable; OnDisable's CancelInvoke keeps repeats from stacking on reuse.
		base.InvokeRepeating("DotDamage", 1f, 1f);
	}

	/// <summary>
	/// Ticks once per remaining second: a time of 2.5 ticks at 2.5, 1.5 and 0.5, so three hits.
	/// </summary>
	private void DotDamage()
	{
		if (this.dotDamageTime <= 0f)
		{
			return;
		}
		this.dotDamageTime -= 1f;
		this.SetDamage(this.dotDamageData);
	}

	public virtual void OnDisable()
	{
		base.CancelInvoke();
	}

	public bool IsDead()
	{
		// deadTime is set only on death and runs out just as the unit is disabled.
		return this.deadTime > 0f;
	}

	public float GetHPRate()
	{
		return this.hpRate;
	}

	public virtual void SetFloor(int _floor)
	{
		this.curFloor = _floor;
	}

	public virtual void SetLevel(decimal _level, decimal _power, decimal _armor, decimal _maxHP, float _moveSpeed, float _criticalRate, decimal _criticalDamage)
	{
		this.level = _level;
		// Setting the level also refills HP.
		this.maxHP = (this.curHP = _maxHP);
		this.hpRate = 1f;
		this.armor = _armor;
		this.power = _power;
		this.moveSpeed = _moveSpeed;
		this.criticalRate = _criticalRate;
		this.criticalDamage = _criticalDamage;
	}

	public int GetFloor()
	{
		return this.curFloor;
	}

	public virtual void Update()
	{
		// While dying, all other timers are skipped; a timeScale of 0 freezes the death animation.
		if (this.deadTime > 0f && Time.timeScale > 0f)
		{
			// The collider stays on for about 0.033 s after death, then is disabled.
			if (this.colliderOffTime > 0f)
			{
				this.colliderOffTime -= Time.smoothDeltaTime;
				if (this.colliderOffTime <= 0f)
				{
					base.gameObject.GetComponent<BoxCollider2D>().enabled = false;
				}
			}
			this.position.x = this.position.x - 2f * Time.smoothDeltaTime * this.direction;
			// y rises by deadJumpValue / 30 per frame while that value drops 4 per second, so from
			// 1.5 it climbs for 0.375 s, then falls and is clamped at the death y.
			this.position.y = this.position.y + this.deadJumpValue / 30f;
			if (this.position.y < this.deadOrgPosY)
			{
				this.position.y = this.deadOrgPosY;
			}
			this.deadJumpValue -= 4f * Time.smoothDeltaTime;
			base.transform.position = this.position;
			this.deadTime -= Time.smoothDeltaTime;
			if (this.deadTime <= 0f)
			{
				base.gameObject.SetActive(false);
				this.DoWhenDeactive();
			}
			return;
		}
		if (this.hitReaction > 0f)
		{
			this.hitReaction -= Time.smoothDeltaTime;
		}
		if (this.pushBack > 0f)
		{
			// Speed decays 8 per second, e.g. a push of 4 lasts 0.5 s and moves about 1 unit
			// against the facing.
			this.position.x = this.position.x - this.pushBack * Time.smoothDeltaTime * this.direction;
			this.pushBack -= Time.smoothDeltaTime * 8f;
		}
		if (this.speedRateTime > 0f)
		{
			this.speedRateTime -= Time.smoothDeltaTime;
			if (this.speedRateTime <= 0f)
			{
				this.speedRate = 1f;
			}
		}
		if (this.pushRateTime > 0f)
		{
			this.pushRateTime -= Time.smoothDeltaTime;
			if (this.pushRateTime <= 0f)
			{
				this.pushRate = 1f;
			}
		}
		if (this.curseTime > 0f)
		{
			this.curseTime -= Time.smoothDeltaTime;
		}
	}

	protected void ApplyPosToTransform()
	{
		Vector3 position = this.position;
		if (this.hitReaction > 0f)
		{
			position.x += UnityEngine.Random.Range(-0.05f, 0.05f);
		}
		base.transform.position = position;
	}

	private decimal GetDefenseRate(CDamageData _damageData)
	{
		decimal totalArmor = this.armor * this.GetArmorValue();
		// For example, armor 5 against attacker level 2 gives 1 - 5 / 20 = 0.75, clamped to the
		// range 0.05 to 1.
		decimal defenseRate = 1m - totalArmor / (_damageData.level * 10m);
		if (defenseRate < 0.05m)
		{
			defenseRate = 0.05m;
		}
		if (defenseRate > 1m)
		{
			defenseRate = 1m;
		}
		return defenseRate;
	}

	protected virtual void SetDamageByBullet(CDamageData _damageData)
	{
		// The caller's object is changed, so the base class applies no knockback for bullet hits.
		_damageData.push = false;
		this.SetDamage(_damageData);
	}

	public virtual void SetPush(float push)
	{
		// For example, a trap pushRate of 0.5 turns 4 into 2.
		this.pushBack = push * this.pushRate;
	}

	public void SetSpeedRate(float _speedRate)
	{
		this.speedRate = _speedRate;
		// Each call restores the 1-second span.
		this.speedRateTime = 1f;
	}

	public void SetPushRate(float _pushRate)
	{
		this.pushRate = _pushRate;
		this.pushRateTime = 1f;
	}

	public void FloorDown(int floor)
	{
		// No lower bound is applied to the new floor here.
		int newFloor = this.curFloor - floor;
		CEffectManager.instance.Create(enumEffect.eftPrefab_trap_4_warp, base.transform.position, Vector3.one, null);
		this.SetFloor(newFloor);
	}

	public void Curse(float time)
	{
		this.curseTime = time;
	}

	public float GetCurseTime()
	{
		return this.curseTime;
	}

	public float GetDotDamageTime()
	{
		return this.dotDamageTime;
	}

	public void DotDamageTime(CDamageData _damageData, float time)
	{
		// Fields are copied because senders such as CTrap reuse their CDamageData object.
		this.dotDamageData.criticalDamage = _damageData.criticalDamage;
		this.dotDamageData.criticalRate = _damageData.criticalRate;
		this.dotDamageData.damage = _damageData.damage;
		this.dotDamageData.direction = _damageData.direction;
		this.dotDamageData.from = _damageData.from;
		this.dotDamageData.hero = _damageData.hero;
		this.dotDamageData.level = _damageData.level;
		this.dotDamageData.push = _damageData.push;
		this.dotDamageTime = time;
	}

	protected virtual void SetDamage(CDamageData _damageData)
	{
		if (this.curHP <= 0m)
		{
			return;
		}
		if (_damageData.push)
		{
			this.hitReaction = 0.1f;
			this.SetPush(4f);
		}
		decimal defenseRate = this.GetDefenseRate(_damageData);
		if (this.curseTime > 0f)
		{
			// For example, 0.75 becomes 0.375, halving the damage multiplier.
			defenseRate /= 2m;
		}
		decimal damageRate = this.GetDamageRate();
		// For example, 20 × 0.75 × 1 = 15; results of 1 or less become 1 before the crit.
		decimal damage = _damageData.damage * defenseRate * damageRate;
		if (damage <= 1m)
		{
			damage = 1m;
		}
		// With <=, a rate of 0 still passes when Random.value is exactly 0.
		if (UnityEngine.Random.value <= _damageData.criticalRate)
		{
			damage *= _damageData.criticalDamage;
		}
		this.lastDamage = damage;
		// Only the recorded value is capped; curHP can go below 0.
		if (this.lastDamage > this.maxHP)
		{
			this.lastDamage = this.maxHP;
		}
		this.curHP -= damage;
		if (this.maxHP > 0m)
		{
			this.hpRate = (float)(this.curHP / this.maxHP);
		}
		else
		{
			this.hpRate = 0f;
		}
		if (this.curHP <= 0m)
		{
			this.deadTime = 0.8f;
			this.deadOrgPosY = this.position.y;
			this.deadJumpValue = 1.5f;
			this.colliderOffTime = 0.033f;
			base.GetComponent<SpriteRenderer>().color = Color.grey;
			this.DoWhenDie();
		}
	}

	protected virtual void DoWhenDie()
	{
	}

	protected virtual void DoWhenDeactive()
	{
	}

	public virtual decimal GetDamageRate()
	{
		return 1.0m;
	}

	public virtual decimal GetArmorValue()
	{
		return 1.0m;
	}

	public virtual decimal GetPowerValue()
	{
		return 1.0m;
	}

	public virtual decimal GetHPValue()
	{
		return 1.0m;
	}

	public virtual float GetSpeedValue()
	{
		return 1f;
	}

	public virtual decimal GetAtkSpeedValue()
	{
		return 1.0m;
	}

	public void HealRate(decimal rate)
	{
		if (this.curHP >= this.maxHP)
		{
			return;
		}
		// rate is a percent, e.g. 10 on maxHP 200 heals 20; nothing happens at full HP.
		this.Heal(this.maxHP * (rate / 100m));
	}

	public virtual decimal GetLastDamage()
	{
		return this.lastDamage;
	}

	public void Heal(decimal heal)
	{
		this.curHP += heal;
		// The cap is maxHP times GetHPValue, so hpRate can exceed 1 when that hook returns more
		// than 1.
		if (this.curHP > this.maxHP * this.GetHPValue())
		{
			this.curHP = this.maxHP * this.GetHPValue();
		}
		Vector3 position = base.transform.position;
		position.y += 0.1f;
		CEffectManager.instance.Create(enumEffect.heal, position, Vector3.one / 2f, null);
		if (this.maxHP > 0m)
		{
			this.hpRate = (float)(this.curHP / this.maxHP);
		}
		else
		{
			this.hpRate = 0f;
		}
		position.y += 0.3f;
		// The shown number is the requested heal, not the amount left after the cap.
		CDamageNumberManager.instance.Create(heal, position, Color.green);
	}

	public void SetPosition(Vector3 pos)
	{
		this.position = pos;
	}

	public GameObject bulletObj;

	protected bool isHero;

	protected float hitReaction;

	protected decimal lastDamage;

	protected decimal maxHP = 10m;

	protected decimal curHP = 10m;

	protected float hpRate = 1f;

	protected decimal armor = 1m;

	protected decimal power = 3m;

	protected decimal level = 1m;

	public float moveSpeed = 1f;

	protected float criticalRate = 0.05f;

	protected decimal criticalDamage = 1.5m;

	public enumUnitType type;

	protected float direction = 1f;

	protected int curFloor = 1;

	/// <summary>
	/// The logical position; Update and ApplyPosToTransform write the transform from it.
	/// </summary>
	protected UnityEngine.Vector3 position;

	protected float coolTime;

	protected float dontMoveTIme;

	protected float deadTime;

	private float deadJumpValue;

	private float deadOrgPosY;

	private float colliderOffTime;

	private float dotDamageTime;

	protected float pushBack;

	protected CDamageData damageData = new CDamageData();

	private CDamageData dotDamageData = new CDamageData();

	protected float scale = 2f;

	private float speedRateTime;

	protected float speedRate = 1f;

	private float pushRateTime;

	protected float pushRate = 1f;

	protected float curseTime;
}
