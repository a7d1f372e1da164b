/*
 * A boss that shrinks as it loses HP, regenerates when left alone, stomps periodically, and spawns
 * a rock monster each time it is hit. It shares the delayed entrance used by the other bosses.
 * After base.Update, and only while alive, it recomputes its scale from HP and regenerates after
 * 15 quiet seconds. Every 7 seconds it stomps, damaging every player on its floor. SetDamage
 * resets the quiet timer and spawns a rock monster from golemRes, so healing and spawning both
 * depend on how often it is hit.
 */
using UnityEngine;

public class CUnitBoss2 : CUnitMonster
{
	/// <summary>
	/// Seconds since the last hit; reset in SetDamage and read in Update to gate regeneration.
	/// </summary>
	private float noDamageTime;

	private Object golemRes;

	bool apearing;
	private float stampTime;

	public override void Start()
	{
		base.Start();

		golemRes = Resources.Load("Prefabs/Monster/D_golem_rock");

		SpriteRenderer tmpSpriteRenderer = GetComponent<SpriteRenderer>();
		if (tmpSpriteRenderer) tmpSpriteRenderer.enabled = false;

		Invoke("SpawnEffect", 1.0f);
		apearing = true;
	}

	void SpawnEffect()
	{
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_BossAppear_2", transform.position, transform.localScale);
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
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_clear_2", transform.position, transform.localScale);
	}

	public override void Update()
	{
		if (apearing == true) return;

		base.Update();

		// Once deadTime is positive, scaling, regeneration and stomps all stop.
		if (deadTime > 0) return;

		// Scale runs from 0.5 at zero HP to 2.0 at full HP; for example, half HP gives 0.5*1.5+0.5
		// = 1.25. Decimal division throws if maxHP is zero.
		scale = (float)(curHP / maxHP) * 1.5f + 0.5f;

		SetDirection((int)direction);

		noDamageTime += Time.smoothDeltaTime;

		if (noDamageTime >= 15.0f)
		{
			// Regeneration is 0.25% of maxHP per second; with maxHP 10000 and a 0.02 s frame, that
			// is 0.5 HP per frame, or 25 per second, clamped on the next line.
			curHP += maxHP * 0.0025m * (decimal)Time.smoothDeltaTime;

			if (curHP > maxHP) curHP = maxHP;
		}

		stampTime += Time.smoothDeltaTime;
		if (stampTime > 7.0f)
		{
			stampTime = 0.0f;

			GameObject[] _playerList = CContainerUtil.FindGameObjectsWithTag("Player");

			if (_playerList.Length > 0)
			{
				CEffectManager.instance.Create("Prefabs/Eft/eftPrefab_stump", transform.position, Vector3.one);

				for (int i = 0; i < _playerList.Length; i++)
				{
					CUnitBase unitBase = _playerList[i].GetComponent<CUnitBase>();
					if (unitBase == null)
						continue;

					if (unitBase.GetFloor() != curFloor)
						continue;

					// The stomp damages every player with a CUnitBase on this floor, with no cap
					// on count.
					SetDamageToPlayer(_playerList[i]);
				}
			}
		}
	}

	public override void SetPush(float push)
	{
	}
	protected override void Update_Attack()
	{
		// An aiValue of 0 means no facing has been chosen yet. Even floors face 1 and odd floors
		// face -1, then aiValue becomes 1 so later frames skip this.
		if(aiValue == 0.0f)
		{
			if (curFloor % 2 == 0)
				SetDirection(1);
			else
				SetDirection(-1);

			aiValue = 1.0f;
		}

		if(CCommon.CheckClosetPlayerDist(curFloor, transform.position.x, 2.0f) == false)
		{
			SetMode(enumMode.idle);
		}
	}

	protected override void SetDamage(CDamageData _damageData)
	{
		base.SetDamage(_damageData);

		noDamageTime = 0.0f;

		Vector3 pos = transform.position;
		// Every hit, however small, creates one rock monster at the boss's position on its floor.
		CGameMode.instance.CreateMonster(golemRes, pos, curFloor);
	}

	public override void SetLevel(decimal	_level, decimal		_power, decimal _armor, decimal _maxHP,
		  float		_moveSpeed, float _criticalRate, decimal _criticalDamage)
	{
		isBoss		= true;
		powerMulti	= 100;

		base.SetLevel(_level, _power, _armor, _maxHP, _moveSpeed, _criticalRate, _criticalDamage);
	}
}
