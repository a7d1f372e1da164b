/*
 * A necromancer-like boss with three timed abilities on top of the shared delayed entrance and
 * knockback immunity. In attack mode it picks its facing by floor parity, idles when no player is
 * within 2 units, and summons a skeleton warrior every 2 seconds. Every 3 seconds it drains up to
 * three players on its floor, sending each damage amount back toward itself through a CLifeDrain
 * effect. Every 10 seconds it places a death field and, 2 seconds later, DeadZone_Kill damages
 * everyone on its floor.
 */
using UnityEngine;

public class CUnitBoss6 : CUnitMonster
{
	private Object undeadRes;

	/// <summary>
	/// Three independent timers, each reset to zero when its ability fires.
	/// </summary>
	private float undeadTime;
	private float lifeDrainTime;
	private float deadZoneTime;

	bool apearing;

	public override void Start()
	{
		base.Start();

		undeadRes = Resources.Load("Prefabs/Monster/D_skeleton_warrior");

		SpriteRenderer tmpSpriteRenderer = GetComponent<SpriteRenderer>();
		if (tmpSpriteRenderer) tmpSpriteRenderer.enabled = false;

		Invoke("SpawnEffect", 1.0f);
		apearing = true;
	}

	void SpawnEffect()
	{
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_BossAppear_6", transform.position, transform.localScale);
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
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_clear_6", transform.position, transform.localScale);
	}

	public override void Update()
	{
		if (apearing == true) return;

		base.Update();
	}

	public override void SetPush(float push)
	{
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

		undeadTime += Time.smoothDeltaTime;
		if (undeadTime > 2.0f)
		{
			undeadTime = 0.0f;

			Vector3 pos = transform.position;
			CGameMode.instance.CreateMonster(undeadRes, pos, curFloor);
		}

		lifeDrainTime += Time.smoothDeltaTime;
		if (lifeDrainTime > 3.0f)
		{
			lifeDrainTime = 0.0f;

			GameObject[] _playerList = CContainerUtil.FindGameObjectsWithTag("Player");
			int i;

			int cnt = 0;
			for (i = 0; i < _playerList.Length; i++)
			{
				CUnitBase unitBase = _playerList[i].GetComponent<CUnitBase>();
				if (unitBase == null)
					continue;

				if (unitBase.GetFloor() != curFloor)
					continue;

				// The drain effect spawns at the player's position, not the boss's.
				Vector3 startPos = _playerList[i].transform.position;
				GameObject tmpBullet = CEffectManager.instance.Create("Prefabs/Eft/eftPrefab_lifeDrain", startPos, Vector3.one);

				// The damage must be applied before GetLastDamage is read below, so the drain
				// carries the amount just dealt.
				SetDamageToPlayer(_playerList[i]);

				CLifeDrain lifeDrain = (CLifeDrain)tmpBullet.GetComponent(typeof(CLifeDrain));
				// The boss is the drain's destination, with an offset of 0.7 in x and 2.0 in y.
				lifeDrain.SetTarget(gameObject, unitBase.GetLastDamage(), new Vector3(0.7f, 2.0f, 0.0f));
				cnt++;
				// At most three players are drained per cast.
				if (cnt == 3) break;
			}
		}

		deadZoneTime += Time.smoothDeltaTime;
		
		if (deadZoneTime > 10.0f)
		{
			deadZoneTime = 0.0f;

			Vector3 pos = transform.position;
			pos.y += 1.2f;
			// The field is centred at x = 0 and raised 1.2 above the boss, regardless of where the
			// boss stands horizontally.
			pos.x = 0;
			CEffectManager.instance.Create("Prefabs/Eft/eftPrefab_deathField", pos, Vector3.one);

			// The kill lands 2 seconds after the field appears; the floor is checked at that later
			// moment.
			Invoke("DeadZone_Kill", 2.0f);
		}
	}

	void DeadZone_Kill()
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

				// Every player with a CUnitBase on this floor is damaged, with no cap on count.
				SetDamageToPlayer(_playerList[i]);
			}
		}
	}

	public override void SetLevel(decimal	_level, decimal		_power, decimal _armor, decimal _maxHP,
		  float		_moveSpeed, float _criticalRate, decimal _criticalDamage)
	{
		isBoss		= true;
		powerMulti	= 100;

		base.SetLevel(_level, _power, _armor, _maxHP, _moveSpeed, _criticalRate, _criticalDamage);
	}
}
