using UnityEngine;

public class CSnowBullet : CBullet
{
	protected override void Update()
	{
		base.Update();
		Vector3 localScale = base.transform.localScale;
		// The shrinking scale overwrites the sign set by Init, so the sprite loses its mirroring.
		localScale.x = this.scale;
		localScale.y = this.scale;
		base.transform.localScale = localScale;
	}

	public override void OnTriggerEnter2D(Collider2D coll)
	{
		base.OnTriggerEnter2D(coll);
		// Each hit shrinks the ball by 0.2, so it disappears after five hits; the float steps
		// leave a rest just above 0, hence the 0.1.
		this.scale -= 0.2f;
		if (this.scale <= 0.1f)
		{
			base.gameObject.SetActive(false);
		}
	}

	public override void Init(GameObject _shooter, decimal _level, decimal _damage, float _direction, bool _isPlayer, float cr = 0f, decimal cd = 0m, bool autoMove = true)
	{
		base.Init(_shooter, _level, _damage, _direction, _isPlayer, cr, cd, autoMove);
		// Reset so a pooled snowball starts at full size.
		this.scale = 1f;
	}

	private float scale = 1f;
}
