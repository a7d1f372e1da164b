using System;
using UnityEngine;

// Token: 0x0200024C RID: 588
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
		// DOT ticks once per second for as long as the object stays enabled.
		base.InvokeRepeating("DotDamage", 1f, 1f);
	}

	private void DotDamage()
	{
		if (this.dotDamageTime <= 0f)
		{
			return;
		}
		// Each tick spends one second of DOT time and applies the stored damage in full.
		this.dotDamageTime -= 1f;
		this.SetDamage(this.dotDamageData);
	}

	public virtual void OnDisable()
	{
		base.CancelInvoke();
	}

	public bool IsDead()
	{
		// deadTime positive means the death animation is playing, even after HP is gone.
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
		// While dying, the unit drifts backward and hops, then deactivates; pausing time scale
		// freezes this.
		if (this.deadTime > 0f && Time.timeScale > 0f)
		{
			if (this.colliderOffTime > 0f)
			{
				this.colliderOffTime -= Time.smoothDeltaTime;
				if (this.colliderOffTime <= 0f)
				{
					// The collider stays on for one short delay after death, then turns off so no
					// more hits land.
					base.gameObject.GetComponent<BoxCollider2D>().enabled = false;
				}
			}
			// Slides backward at 2 units per second opposite its facing, with a vertical hop that
			// decays by gravity.
			this.position.x = this.position.x - 2f * Time.smoothDeltaTime * this.direction;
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
			// Push back decays by 8 per second, so a push of 4 lasts half a second.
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
		// Defense reduces damage by armor over ten times the attacker level, e.g. armor 5 against
		// level 1 keeps 50%; clamped between 5% and 100%.
		decimal totalArmor = this.armor * this.GetArmorValue();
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
		// Bullet hits never push through this path; only direct SetDamage calls can.
		_damageData.push = false;
		this.SetDamage(_damageData);
	}

	public virtual void SetPush(float push)
	{
		// The push rate from traps scales knockback strength.
		this.pushBack = push * this.pushRate;
	}

	public void SetSpeedRate(float _speedRate)
	{
		this.speedRate = _speedRate;
		this.speedRateTime = 1f;
	}

	public void SetPushRate(float _pushRate)
	{
		this.pushRate = _pushRate;
		this.pushRateTime = 1f;
	}

	public void FloorDown(int floor)
	{
		// Floor drops by the given count with no lower bound check.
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
		// Copied field by field so the caller's shared damage object can be reused without
		// changing the DOT.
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
		// Dead units ignore further damage.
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
			// Curse halves the damage kept after defense, so cursed units take less damage.
			defenseRate /= 2m;
		}
		decimal damageRate = this.GetDamageRate();
		decimal damage = _damageData.damage * defenseRate * damageRate;
		// Minimum damage is 1 before the crit roll.
		if (damage <= 1m)
		{
			damage = 1m;
		}
		if (UnityEngine.Random.value <= _damageData.criticalRate)
		{
			damage *= _damageData.criticalDamage;
		}
		this.lastDamage = damage;
		// The reported last damage is capped at max HP, though HP still loses the full amount.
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
		// Death sets a 0.8 second animation, greys the sprite and fires the die hook.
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
		// Rate is a percent of max HP, e.g. 10 heals 10% of max HP.
		if (this.curHP >= this.maxHP)
		{
			return;
		}
		this.Heal(this.maxHP * (rate / 100m));
	}

	public virtual decimal GetLastDamage()
	{
		return this.lastDamage;
	}

	public void Heal(decimal heal)
	{
		this.curHP += heal;
		// HP is capped at max HP times the HP value modifier, but the shown number is the full
		// heal requested.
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
		CDamageNumberManager.instance.Create(heal, position, Color.green);
	}

	public void SetPosition(Vector3 pos)
	{
		this.position = pos;
	}

	// Token: 0x04002206 RID: 8710
	public GameObject bulletObj;

	// Token: 0x04002207 RID: 8711
	protected bool isHero;

	// Token: 0x04002208 RID: 8712
	protected float hitReaction;

	// Token: 0x04002209 RID: 8713
	protected decimal lastDamage;

	// Token: 0x0400220F RID: 8719
	protected decimal maxHP = 10m;

	// Token: 0x04002210 RID: 8720
	protected decimal curHP = 10m;

	// Token: 0x04002211 RID: 8721
	protected float hpRate = 1f;

	// Token: 0x04002212 RID: 8722
	protected decimal armor = 1m;

	// Token: 0x04002213 RID: 8723
	protected decimal power = 3m;

	// Token: 0x04002214 RID: 8724
	protected decimal level = 1m;

	// Token: 0x04002215 RID: 8725
	public float moveSpeed = 1f;

	// Token: 0x04002216 RID: 8726
	protected float criticalRate = 0.05f;

	// Token: 0x04002217 RID: 8727
	protected decimal criticalDamage = 1.5m;

	// Token: 0x04002218 RID: 8728
	public enumUnitType type;

	// Token: 0x04002219 RID: 8729
	protected float direction = 1f;

	// Token: 0x0400221A RID: 8730
	protected int curFloor = 1;

	// Token: 0x0400221B RID: 8731
	protected UnityEngine.Vector3 position;

	// Token: 0x0400221C RID: 8732
	protected float coolTime;

	// Token: 0x0400221D RID: 8733
	protected float dontMoveTIme;

	// Token: 0x0400221E RID: 8734
	protected float deadTime;

	// Token: 0x0400221F RID: 8735
	private float deadJumpValue;

	// Token: 0x04002220 RID: 8736
	private float deadOrgPosY;

	// Token: 0x04002221 RID: 8737
	private float colliderOffTime;

	// Token: 0x04002222 RID: 8738
	private float dotDamageTime;

	// Token: 0x04002223 RID: 8739
	protected float pushBack;

	// Token: 0x04002224 RID: 8740
	protected CDamageData damageData = new CDamageData();

	// Token: 0x04002225 RID: 8741
	private CDamageData dotDamageData = new CDamageData();

	// Token: 0x04002226 RID: 8742
	protected float scale = 2f;

	// Token: 0x04002227 RID: 8743
	private float speedRateTime;

	// Token: 0x04002228 RID: 8744
	protected float speedRate = 1f;

	// Token: 0x04002229 RID: 8745
	private float pushRateTime;

	// Token: 0x0400222A RID: 8746
	protected float pushRate = 1f;

	// Token: 0x0400222B RID: 8747
	protected float curseTime;
}
