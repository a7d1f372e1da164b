using System;
using UnityEngine;

// Token: 0x0200021D RID: 541
public class CBullet : MonoBehaviour
{
	// Token: 0x06001AFE RID: 6910
	private void Start()
	{
	}

	// Token: 0x06001AFF RID: 6911
	protected virtual void Update()
	{
		// Bullets leaving the playfield horizontally are pooled back by deactivation.
		if (base.transform.position.x < -4.2f || base.transform.position.x > 4.2f)
		{
			base.gameObject.SetActive(false);
		}
	}

	// Token: 0x06001B00 RID: 6912
	public virtual void Init(GameObject _shooter, decimal _level, decimal _damage, float _direction, bool _isPlayer, float cr = 0f, decimal cd = 0m, bool autoMove = true)
	{
		this.shooter = _shooter;
		this.level = _level;
		this.damage = _damage;
		this.criticalDamage = cd;
		this.criticalRate = cr;
		this.direction = _direction;
		this.isPlayer = _isPlayer;
		// Direction sign sets travel and mirrors the sprite through negative x scale.
		Rigidbody2D rigidbody2D = (Rigidbody2D)base.GetComponent(typeof(Rigidbody2D));
		if (this.direction > 0f)
		{
			if (autoMove)
			{
				rigidbody2D.velocity = new Vector2(this.speed, 0f);
			}
			else
			{
				rigidbody2D.velocity = Vector2.zero;
			}
			base.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		}
		else
		{
			if (autoMove)
			{
				rigidbody2D.velocity = new Vector2(-this.speed, 0f);
			}
			else
			{
				rigidbody2D.velocity = Vector2.zero;
			}
			base.transform.localScale = new Vector3(-1.5f, 1.5f, 1f);
		}
		// Layer and tag decide what the bullet collides with and which side splash searches.
		if (this.isPlayer)
		{
			base.gameObject.layer = LayerMask.NameToLayer("PlayerBullet");
			base.gameObject.tag = "PlayerBullet";
		}
		else
		{
			base.gameObject.layer = LayerMask.NameToLayer("MonsterBullet");
			base.gameObject.tag = "MonsterBullet";
		}
		// Flags are reset because pooled bullets are reused; modifiers must be set after Init.
		this.isPierce = false;
		this.isPush = false;
		this.isSplash = false;
		this.isOneShotKill = false;
	}

	// Token: 0x06001B01 RID: 6913
	private void SetDamage(CDamageData damageData)
	{
	}

	// Token: 0x06001B02 RID: 6914
	private void SetDamageToPlayer(GameObject go)
	{
	}

	// Token: 0x06001B03 RID: 6915
	public virtual void OnTriggerEnter2D(Collider2D coll)
	{
		decimal num = this.damage;
		// Crit is rolled here and the target's SetDamage rolls again with the same rate and
		// multiplier, so damage can be multiplied twice.
		if (this.criticalRate > 0f && UnityEngine.Random.value < this.criticalRate)
		{
			num *= this.criticalDamage;
		}
		this.damageData.from = this.shooter;
		this.damageData.level = this.level;
		this.damageData.direction = this.direction;
		if (this.isOneShotKill)
		{
			// The largest-magnitude decimal literal ensures any HP drops to zero.
			this.damageData.damage = 9999999999999999999999999999m;
		}
		else
		{
			this.damageData.damage = num;
		}
		this.damageData.criticalRate = this.criticalRate;
		this.damageData.criticalDamage = this.criticalDamage;
		this.damageData.push = this.isPush;
		coll.gameObject.SendMessage("SetDamageByBullet", this.damageData);
		// Non-piercing bullets deactivate on first hit; splash code below still runs this frame.
		if (!this.isPierce)
		{
			base.gameObject.SetActive(false);
		}
		if (this.isSplash)
		{
			string text = "Player";
			if (this.isPlayer)
			{
				text = "Monster";
			}
			GameObject[] array = CContainerUtil.FindGameObjectsWithTag(text);
			// Every unit near the hit but the one it struck takes the same splash share, e.g. rate
			// 0.5 gives each half of the damage.
			this.damageData.damage *= this.splashRate;
			int i = 0;
			int num2 = array.Length;
			while (i < num2)
			{
				if (array[i].activeSelf && array[i] != coll.gameObject)
				{
					CUnitBase component = array[i].GetComponent<CUnitBase>();
					if (!(component == null))
					{
						if (!component.IsDead())
						{
							if (Vector3.Distance(base.transform.position, array[i].transform.position) < 2f)
							{
								array[i].SendMessage("SetDamage", this.damageData);
							}
						}
					}
				}
				i++;
			}
		}
	}

	// Token: 0x06001B04 RID: 6916
	public void SetPierce()
	{
		this.isPierce = true;
	}

	// Token: 0x06001B05 RID: 6917
	public void SetPush()
	{
		this.isPush = true;
	}

	// Token: 0x06001B06 RID: 6918
	public void SetOnShotKill()
	{
		this.isOneShotKill = true;
	}

	// Token: 0x06001B07 RID: 6919
	public void SetSplash(decimal _splashRate)
	{
		this.isSplash = true;
		this.splashRate = _splashRate;
	}

	// Token: 0x04002120 RID: 8480
	public float speed = 15f;

	// Token: 0x04002123 RID: 8483
	private decimal damage;

	// Token: 0x04002124 RID: 8484
	private decimal level;

	// Token: 0x04002125 RID: 8485
	private float criticalRate;

	// Token: 0x04002126 RID: 8486
	private decimal criticalDamage;

	// Token: 0x04002127 RID: 8487
	protected float direction;

	// Token: 0x04002128 RID: 8488
	private GameObject shooter;

	// Token: 0x04002129 RID: 8489
	private bool isOneShotKill;

	// Token: 0x0400212A RID: 8490
	private bool isPierce;

	// Token: 0x0400212B RID: 8491
	private bool isPush;

	// Token: 0x0400212C RID: 8492
	private bool isSplash;

	// Token: 0x0400212D RID: 8493
	private decimal splashRate;

	// Token: 0x0400212E RID: 8494
	private bool isPlayer;

	// Token: 0x0400212F RID: 8495
	private CDamageData damageData = new CDamageData();
}
