/*
 * A boss that regenerates continuously and strikes back whenever it is hit. It shares the delayed
 * entrance and knockback immunity of the other bosses. After base.Update, and only while alive, it
 * heals 2.5% of maxHP per second with no delay. Each call to SetDamage damages one player on its
 * floor and shows an electric hit effect there. In attack mode it only sets its facing by floor
 * parity and idles when no player is within 2 units.
 */
using UnityEngine;

public class CUnitBoss4 : CUnitMonster
{
	bool apearing;

	public override void Start()
	{
		base.Start();

		SpriteRenderer tmpSpriteRenderer = GetComponent<SpriteRenderer>();
		if (tmpSpriteRenderer) tmpSpriteRenderer.enabled = false;

		Invoke("SpawnEffect", 1.0f);
		apearing = true;
	}

	void SpawnEffect()
	{
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_BossAppear_4", transform.position, transform.localScale);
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
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_clear_4", transform.position, transform.localScale);
	}

	public override void SetPush(float push)
	{
	}

	public override void Update()
	{
		if (apearing == true) return;

		base.Update();

		// Regeneration stops once deadTime is positive.
		if (deadTime > 0) return;

		// With maxHP 10000, this heals 250 HP per second, ten times CUnitBoss2's rate and with no
		// quiet-time requirement.
		curHP += maxHP * 0.025m * (decimal)Time.smoothDeltaTime;

		if (curHP > maxHP) curHP = maxHP;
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
	}

	public override void SetLevel(	decimal		_level, decimal		_power, decimal _armor, decimal _maxHP,
		  float		_moveSpeed, float _criticalRate, decimal _criticalDamage)
	{
		isBoss		= true;
		powerMulti	= 100;

		base.SetLevel(_level, _power, _armor, _maxHP, _moveSpeed, _criticalRate, _criticalDamage);
	}

	protected override void SetDamage(CDamageData _damageData)
	{
		base.SetDamage(_damageData);

		// The counterattack runs on every hit, after base damage handling has finished.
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
				CEffectManager.instance.Create("Prefabs/Eft/eftPrefab_hitElectricBall", _playerList[i].transform.position, Vector3.one);
				// The break limits the counterattack to the first eligible player in the array
				// order returned by the tag search.
				break;
			}
		}
	}
}
