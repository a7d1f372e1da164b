using UnityEngine;

// Token: 0x02000256 RID: 598
public class CMoveAtoB : MonoBehaviour
{
	// Token: 0x06001C2C RID: 7724
	private void Start()
	{
	}

	// Token: 0x06001C2D RID: 7725
	public void OnEnable()
	{
	}

	// Token: 0x06001C2E RID: 7726
	public void SetTarget(GameObject _targetObj)
	{
		// Calling this re-arms movement; the object then glides toward the target and hides two
		// seconds after arrival.
		this.targetObj = _targetObj;
		this.active = true;
		base.CancelInvoke("DoDisable");
	}

	// Token: 0x06001C2F RID: 7727
	private void Update()
	{
		if (!this.active)
		{
			return;
		}
		if (this.targetObj != null)
		{
			// Moves 2% of the remaining gap per frame; the 0.1 threshold ends the approach since
			// the lerp never fully closes.
			base.transform.position = Vector3.Lerp(base.transform.position, this.targetObj.transform.position, 0.02f);
			if (Vector3.Distance(base.transform.position, this.targetObj.transform.position) < 0.1f)
			{
				this.active = false;
				base.Invoke("DoDisable", 2f);
			}
		}
		else
		{
			// Clearing active first stops a new Invoke being queued every frame during the
			// two-second wait.
			this.active = false;
			base.Invoke("DoDisable", 2f);
		}
	}

	// Token: 0x06001C30 RID: 7728
	private void DoDisable()
	{
		base.gameObject.SetActive(false);
	}

	// Token: 0x04002328 RID: 9000
	private GameObject targetObj;

	// Token: 0x04002329 RID: 9001
	private bool active = true;
}
