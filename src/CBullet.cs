/*
 * A pooled projectile. Init sets its damage, crit values, direction, velocity, layer and tag, and
 * clears the modifier flags, so SetPierce, SetPush, SetOnShotKill and SetSplash only count when
 * called after Init. Update switches it off outside the x band -4.2 to 4.2. On a trigger hit it
 * fills one reused CDamageData and sends it to the struck object. It switches itself off unless
 * piercing. With splash on, it also sends scaled damage to living units of the opposite side
 * within 2 units.
 */
using System;
using UnityEngine;

public class CBullet : MonoBehaviour
{
	private void Start()
	{
	}

	protected virtual void Update()
	{
		// Only x is checked, so a bullet drifting vertically stays active.
		if (base.transform.position.x < -4.2f || base.transform.position.x > 4.2f)
		{
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// cr is compared with Random.value, so it acts as a probability from 0 to 1, and cd is a
	/// multiplier; with the defaults of 0 the crit never rolls here. With autoMove false the body
	/// is held still.
	/// </summary>
	public virtual void Init(GameObject _shooter, decimal _level, decimal _damage, float _direction, bool _isPlayer, float cr = 0f, decimal cd = 0m, bool autoMove = true)
	{
		this.shooter = _shooter;
		this.level = _level;
		this.damage = _damage;
		this.criticalDamage = cd;
		this.criticalRate = cr;
		this.direction = _direction;
		this.isPlayer = _isPlayer;
		Rigidbody2D rigidbody2D = (Rigidbody2D)base.GetComponent(typeof(Rigidbody2D));
		// A direction of 0 falls into the leftward branch. A negative x scale mirrors the sprite.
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
		// The side sets both the physics layer and the tag; splash later targets the opposite tag.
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
		// These are cleared on every Init because the same object is reused.
		this.isPierce = false;
		this.isPush = false;
		this.isSplash = false;
		this.isOneShotKill = false;
	}

	private void SetDamage(CDamageData damageData)
	{
	}

	private void SetDamageToPlayer(GameObject go)
	{
	}

	public virtual void OnTriggerEnter2D(Collider2D coll)
	{
		decimal hitDamage = this.damage;
		// For example, damage 10, rate 0.2 and criticalDamage 1.5 give 15 on about one hit in
		// five.
		if (this.criticalRate > 0f && UnityEngine.Random.value < this.criticalRate)
		{
			hitDamage *= this.criticalDamage;
		}
		// The same CDamageData object goes out on every hit, and receivers may change it:
		// CUnitBase.SetDamageByBullet sets its push to false, which is why push is rewritten below
		// each time.
		this.damageData.from = this.shooter;
		this.damageData.level = this.level;
		this.damageData.direction = this.direction;
		if (this.isOneShotKill)
		{
			this.damageData.damage = 9999999999999999999999999999m;
		}
		else
		{
			this.damageData.damage = hitDamage;
		}
		this.damageData.criticalRate = this.criticalRate;
		this.damageData.criticalDamage = this.criticalDamage;
		this.damageData.push = this.isPush;
		// SendMessage calls the named method on every component of the struck object, whatever its
		// access.
		coll.gameObject.SendMessage("SetDamageByBullet", this.damageData);
		// Deactivating does not end this call, so splash below still runs.
		if (!this.isPierce)
		{
			base.gameObject.SetActive(false);
		}
		if (this.isSplash)
		{
			string targetTag = "Player";
			if (this.isPlayer)
			{
				targetTag = "Monster";
			}
			GameObject[] targets = CContainerUtil.FindGameObjectsWithTag(targetTag);
			// Every unit near the hit but the one it struck takes the same splash share, e.g. rate
			// 0.5 gives each half of the damage.
			this.damageData.damage *= this.splashRate;
			int i = 0;
			int count = targets.Length;
			while (i < count)
			{
				// Skips inactive objects, the struck object, objects without CUnitBase, dead units
				// and anything 2 or more units from the bullet.
				if (targets[i].activeSelf && targets[i] != coll.gameObject)
				{
					CUnitBase unitBase = targets[i].GetComponent<CUnitBase>();
					if (!(unitBase == null))
					{
						if (!unitBase.IsDead())
						{
							if (Vector3.Distance(base.transform.position, targets[i].transform.position) < 2f)
							{
								// Splash goes through "SetDamage", not "SetDamageByBullet", so
								// isPush is kept for these targets.
								targets[i].SendMessage("SetDamage", this.damageData);
							}
						}
					}
				}
				i++;
			}
		}
	}

	public void SetPierce()
	{
		this.isPierce = true;
	}

	public void SetPush()
	{
		this.isPush = true;
	}

	public void SetOnShotKill()
	{
		this.isOneShotKill = true;
	}

	public void SetSplash(decimal _splashRate)
	{
		this.isSplash = true;
		this.splashRate = _splashRate;
	}

	public float speed = 15f;

	private decimal damage;

	private decimal level;

	private float criticalRate;

	private decimal criticalDamage;

	protected float direction;

	private GameObject shooter;

	private bool isOneShotKill;

	private bool isPierce;

	private bool isPush;

	private bool isSplash;

	private decimal splashRate;

	private bool isPlayer;

	private CDamageData damageData = new CDamageData();
}
