/*
 * A boss monster with a timed entrance, two attacks on fixed timers, and immunity to knockback. On
 * spawn its sprite is hidden, the appear effect plays 1 second later, and the sprite returns 0.8
 * seconds after that. Until then Update skips all base behaviour. In attack mode it faces
 * direction -1 and fires homing feathers every 3 seconds. Every 7 seconds it plays a tornado that
 * pushes players on its floor. SetLevel flags it as a boss before the shared stat setup, and death
 * adds a clear effect.
 */
using UnityEngine;

public class CUnitBoss1 : CUnitMonster
{
	private float featherTime;
	private float tornadoTime;

	/// <summary>
	/// True from Start until ShowSprite runs; while set, Update returns before base.Update, so no
	/// AI, movement or attack happens during the roughly 1.8 second intro.
	/// </summary>
	bool apearing;

	public override void Start()
	{
		base.Start();

		SpriteRenderer tmpSpriteRenderer = GetComponent<SpriteRenderer>();
		if (tmpSpriteRenderer) tmpSpriteRenderer.enabled = false;

		// The intro is a chain of two string-named Invoke calls: SpawnEffect after 1 second, which
		// then schedules ShowSprite after 0.8 more.
		Invoke("SpawnEffect", 1.0f);
		apearing = true;
	}

	void SpawnEffect()
	{
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_BossAppear_1", transform.position, transform.localScale);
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
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_clear_1", transform.position, transform.localScale);
	}

	public override void Update()
	{
		if (apearing == true) return;

		base.Update();
	}

	/// <summary>
	/// Left empty so pushes from hits never move this boss.
	/// </summary>
	public override void SetPush(float push)
	{
	}

	protected override void Update_Attack()
	{
		SetDirection(-1);

		// With no player within 5 units on its floor it drops to idle, but the feather and tornado
		// timers below still advance this frame.
		if(CCommon.CheckClosetPlayerDist(curFloor, transform.position.x, 5.0f) == false)
		{
			SetMode(enumMode.idle);
		}

		featherTime += Time.smoothDeltaTime;
		if (featherTime > 3.0f)
		{
			featherTime = 0.0f;

			GameObject[] _playerList = CContainerUtil.FindGameObjectsWithTag("Player");
			int i;

			int cnt = 0;
			// Only players that have a CUnitBase and stand on curFloor get a feather; others are
			// skipped without counting.
			for (i = 0; i < _playerList.Length; i++)
			{
				CUnitBase unitBase = _playerList[i].GetComponent<CUnitBase>();
				if (unitBase == null)
					continue;

				if (unitBase.GetFloor() != curFloor)
					continue;

				Vector3 startPos = transform.position;
				startPos.y += 1.0f;
				GameObject tmpBullet = CEffectManager.instance.Create("Prefabs/Eft/EftPrefab_boss_feather", startPos, Vector3.one);
				CGuideBullet bullet = (CGuideBullet)tmpBullet.GetComponent(typeof(CGuideBullet));
				// Feather damage is power scaled by GetPowerValue(), unlike the snowball in
				// CUnitBoss3, which passes raw power.
				bullet.Init(gameObject, level, power * GetPowerValue(), -direction, false, criticalRate, criticalDamage, false);
				bullet.SetTarget(_playerList[i]);
				// Each feather starts at a different angle to fan the volley: the first at -180,
				// the second at -212, and the fifth at -308.
				bullet.SetAngle(-180 - cnt * 32);
				cnt++;

				// A volley is capped at five feathers even when more players share the floor.
				if (cnt == 5) break;
			}
		}

		tornadoTime += Time.smoothDeltaTime;
		if (tornadoTime > 7.0f)
		{
			tornadoTime = 0.0f;

			GameObject[] _playerList = CContainerUtil.FindGameObjectsWithTag("Player");

			if (_playerList.Length > 0)
			{
				// The tornado effect plays whenever any player exists, even if none is on this
				// floor; only the push below is floor-filtered.
				CEffectManager.instance.Create("Eft/eftPrefab_tornado_enemy", transform.position, new Vector3(-0.5f, 0.5f, 0.5f));

				for (int i = 0; i < _playerList.Length; i++)
				{
					CUnitBase unitBase = _playerList[i].GetComponent<CUnitBase>();
					if (unitBase == null)
						continue;

					if (unitBase.GetFloor() != curFloor)
						continue;

					// Every player with a CUnitBase on the boss's floor gets a push strength of 8.
					unitBase.SetPush(8.0f);
				}
			}
		}
	}

	public override void SetLevel(decimal	_level, decimal		_power, decimal _armor, decimal _maxHP,
								  float		_moveSpeed, float _criticalRate, decimal _criticalDamage)
	{
		// The boss flag and power multiplier are assigned first; base.SetLevel then receives the
		// stats unchanged.
		isBoss				= true;
		powerMulti			= 100;

		base.SetLevel(_level, _power, _armor, _maxHP, _moveSpeed, _criticalRate, _criticalDamage);
	}
}
