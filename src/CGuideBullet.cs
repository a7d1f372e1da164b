using UnityEngine;

// Token: 0x0200021E RID: 542
public class CGuideBullet : CBullet
{
	// Token: 0x06001B08 RID: 6920
	public void SetAngle(float angle)
	{
		this.curAngle = angle;
	}

	// Token: 0x06001B09 RID: 6921
	public void SetTarget(GameObject _target)
	{
		this.targetObj = _target;
	}

	// Token: 0x06001B0A RID: 6922
	protected override void Update()
	{
		// Guided bullets vanish as soon as their target is deactivated; a null target would throw
		// here.
		if (!this.targetObj.activeSelf)
		{
			base.gameObject.SetActive(false);
			return;
		}
		Vector3 normalized = (this.targetObj.transform.position - base.transform.position).normalized;
		// Y is negated before the angle test, and a positive cross z flips the angle to the other
		// side of the circle.
		float num = Vector2.Angle(new Vector2(this.direction, 0f), new Vector2(normalized.x, -normalized.y));
		Vector3 lhs = Vector3.Cross(new Vector2(this.direction, 0f), new Vector2(normalized.x, -normalized.y));
		if (lhs.z > 0f)
		{
			num = 360f - num;
		}
		// Turns toward the target at a rate scaled by frame time, then moves 8 units per second
		// along its facing.
		this.curAngle = Mathf.LerpAngle(this.curAngle, num, 6f * Time.smoothDeltaTime);
		base.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, this.curAngle));
		Vector3 vector = base.transform.TransformDirection(new Vector3(this.direction, 0f, 0f));
		base.transform.position += vector * Time.smoothDeltaTime * 8f;
	}

	// Token: 0x06001B0B RID: 6923
	private void OnEnable()
	{
		// Guided bullets expire after five seconds; OnDisable cancels this when they die earlier.
		base.Invoke("DoDisable", 5f);
	}

	// Token: 0x06001B0C RID: 6924
	private void DoDisable()
	{
		base.gameObject.SetActive(false);
	}

	// Token: 0x06001B0D RID: 6925
	private void OnDisable()
	{
		base.CancelInvoke();
	}

	// Token: 0x04002130 RID: 8496
	private float curAngle;

	// Token: 0x04002131 RID: 8497
	private GameObject targetObj;
}
