/*
 * A boss that summons red gargoyles and breathes fire with delayed damage. It shares the delayed
 * entrance and knockback immunity of the other bosses. In attack mode it picks its facing by floor
 * parity, idles when no player is within 2 units, and spawns a gargoyle every 2 seconds. Every 7
 * seconds it plays a dragon breath effect and schedules FireHit 4.5 seconds later. FireHit damages
 * whoever is on the boss's floor at that moment.
 */
using UnityEngine;

public class CUnitBoss5 : CUnitMonster
{
	private Object guardianRes;

	private float guardianTime;
	private float fireTime;

	bool apearing;

	public override void Start()
	{
		base.Start();

		guardianRes		= Resources.Load("Prefabs/Monster/N_gargoyle_red");

		SpriteRenderer tmpSpriteRenderer = GetComponent<SpriteRenderer>();
		if (tmpSpriteRenderer) tmpSpriteRenderer.enabled = false;

		Invoke("SpawnEffect", 1.0f);
		apearing = true;
	}

	void SpawnEffect()
	{
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_BossAppear_5", transform.position, transform.localScale);
		Invoke("ShowSprite", 0.8f);
	}

	void ShowSprite()
	{
		SpriteRenderer tmpSpriteRenderer = GetComponent<SpriteRenderer>();
		if (tmpSpriteRenderer) tmpSpriteRenderer.enabled = true;

		apearing = false;
	}

	protected override void DoWhenDie()
	{
		base.DoWhenDie();
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_clear_5", transform.position, transform.localScale);
	}

	public override void Update()
	{ 
		if (apearing == true) return;

		base.Update();
	}

	protected override void Update_Attack()
	{
		if (aiValue == 0.0f)
		{
			if (curFloor % 2 == 0)
				SetDirection(1);
			else
				SetDirection(-1);

			aiValue = 1.0f;
		}

		if (CCommon.CheckClosetPlayerDist(curFloor, transform.position.x, 2.0f) == false)
		{
			SetMode(enumMode.idle);
		}

		guardianTime += Time.smoothDeltaTime;

		// Spawning is tied to attack mode only, one gargoyle per 2 seconds of it.
		if (guardianTime > 2.0f)
		{
			guardianTime = 0.0f;

			Vector3 pos = transform.position;
			CGameMode.instance.CreateMonster(guardianRes, pos, curFloor);
		}

		fireTime += Time.smoothDeltaTime;

		if (fireTime > 7.0f)
		{
			fireTime = 0.0f;

			CEffectManager.instance.Create("Prefabs/Eft/eftPrefab_dragonBreath", transform.position, transform.localScale);

			// The breath damage lands 4.5 seconds after the effect starts, so players who leave
			// the floor in that window escape it.
			Invoke("FireHit", 4.5f);
		}
	}

	/// <summary>
	/// Players are checked against curFloor when this runs, not when the breath was cast; every
	/// eligible player takes damage.
	/// </summary>
	void FireHit()
	{
		GameObject[] _playerList = CContainerUtil.FindGameObjectsWithTag("Player");

		if (_playerList.Length > 0)
		{
			for (int i = 0; i < _playerList.Length; i++)
			{
				CUnitBase unitBase = _playerList[i].GetComponent<CUnitBase>();
				if (unitBase == null)
					continue;

				if (unitBase.GetFloor() != curFloor)
					continue;

				SetDamageToPlayer(_playerList[i]);
			}
		}
	}

	public override void SetPush(float push)
	{
	}

	public override void SetLevel(decimal	_level, decimal		_power, decimal _armor, decimal _maxHP,
									float		_moveSpeed, float _criticalRate, decimal _criticalDamage)
	{
		isBoss		= true;
		powerMulti	= 100;

		base.SetLevel(_level, _power, _armor, _maxHP, _moveSpeed, _criticalRate, _criticalDamage);
	}
}
