/*
 * A boss that fires a piercing snowball and periodically dashes left and back. It shares the
 * delayed entrance and knockback immunity of the other bosses. In attack mode it picks its facing
 * once by floor parity and idles when no player is within 2 units. It launches a pooled snowball
 * every 3 seconds. Every 7 seconds it starts a dash: left at four times move speed until x drops
 * below -1.5, then right at twice move speed until x passes 1.5.
 */
using UnityEngine;

public class CUnitBoss3 : CUnitMonster
{
	private Object snowballRes;

	private float snowTime;
	private float dashTime;
	/// <summary>
	/// Dash state: 0 is not dashing, 1 is running left, and 2 is returning right.
	/// </summary>
	private int dashMode;
	private bool apearing;

	public override void Start()
	{
		base.Start();

		snowballRes = Resources.Load("Prefabs/Eft/eftPrefab_rollingSnow");

		SpriteRenderer tmpSpriteRenderer = GetComponent<SpriteRenderer>();
		if (tmpSpriteRenderer) tmpSpriteRenderer.enabled = false;

		Invoke("SpawnEffect", 1.0f);
		apearing = true;
	}

	void SpawnEffect()
	{
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_BossAppear_3", transform.position, transform.localScale);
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
		CEffectManager.instance.Create("Prefabs/Boss/eftPrefab_clear_3", transform.position, transform.localScale);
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

		snowTime += Time.smoothDeltaTime;

		if (snowTime > 3.0f)
		{
			snowTime = 0.0f;

			// The snowball comes from CObjectPool using the prefab loaded in Start, not from
			// CEffectManager.
			GameObject tmpBullet = CObjectPool.instance.GetObject(snowballRes, transform.position, Quaternion.identity);
			CSnowBullet bullet = tmpBullet.GetComponent<CSnowBullet>();

			bullet.Init(gameObject, level, power, direction, false, criticalRate, criticalDamage, true);
			bullet.SetPierce();
		}

		dashTime += Time.smoothDeltaTime;

		if (dashTime > 7.0f)
		{
			dashTime = 0.0f;

			// Hitting 7 seconds mid-dash sets the state back to 1, restarting the leftward run.
			dashMode = 1;
		}

		switch (dashMode)
		{
			case 1:
				// Moving left at 4x: with moveSpeed 1 and a 0.02 s frame, x drops by 0.08 per
				// frame.
				position.x -= (moveSpeed * Time.smoothDeltaTime) * 4;

				if (position.x < -1.5f) dashMode = 2;
				break;

			case 2:
				// The return runs at half the outward speed, so it takes about twice as long to
				// cover the same distance.
				position.x += (moveSpeed * Time.smoothDeltaTime) * 2;

				// Back to 0 once x passes 1.5, so the boss rests there until the next 7 second
				// trigger.
				if (position.x > 1.5f) dashMode = 0;
				break;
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
