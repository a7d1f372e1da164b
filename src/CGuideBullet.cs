/*
 * A homing bullet. Each frame it turns its z-angle toward the target and moves 8 units per second
 * along its facing. It switches off when the target goes inactive, or 5 seconds after being
 * enabled. SetTarget must come before the first Update, since targetObj is read with no null
 * check.
 */
using UnityEngine;

public class CGuideBullet : CBullet
{
	public void SetAngle(float angle)
	{
		this.curAngle = angle;
	}

	public void SetTarget(GameObject _target)
	{
		this.targetObj = _target;
	}

	protected override void Update()
	{
		if (!this.targetObj.activeSelf)
		{
			base.gameObject.SetActive(false);
			return;
		}
		Vector3 toTarget = (this.targetObj.transform.position - base.transform.position).normalized;
		// Angle covers only 0 to 180; a positive cross z maps the result to 360 minus it, so the
		// full turn is covered.
		float targetAngle = Vector2.Angle(new Vector2(this.direction, 0f), new Vector2(toTarget.x, -toTarget.y));
		Vector3 cross = Vector3.Cross(new Vector2(this.direction, 0f), new Vector2(toTarget.x, -toTarget.y));
		if (cross.z > 0f)
		{
			targetAngle = 360f - targetAngle;
		}
		// LerpAngle takes the shorter way round the circle.
		this.curAngle = Mathf.LerpAngle(this.curAngle, targetAngle, 6f * Time.smoothDeltaTime);
		base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.curAngle));
		Vector3 forward = base.transform.TransformDirection(new Vector3(this.direction, 0f, 0f));
		base.transform.position += forward * Time.smoothDeltaTime * 8f;
	}

	private void OnEnable()
	{
		base.Invoke("DoDisable", 5f);
	}

	private void DoDisable()
	{
		base.gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		// Cancelling the pending DoDisable gives a re-enabled bullet a fresh 5 seconds.
		base.CancelInvoke();
	}

	private float curAngle;

	private GameObject targetObj;
}
