using UnityEngine;

// Token: 0x02000210 RID: 528
public class CLifeDrain : MonoBehaviour
{
	// Token: 0x06001A9C RID: 6812
	private void Start()
	{
	}

	// Token: 0x06001A9D RID: 6813
	public void OnEnable()
	{
	}

	// Token: 0x06001A9E RID: 6814
	public void SetTarget(GameObject _targetObj, decimal _power, Vector3 _pivot)
	{
		// Arms the drain; it moves toward the target plus pivot offset each frame and heals with
		// power on arrival.
		this.targetObj = _targetObj;
		this.power = _power;
		this.active = true;
		this.pivot = _pivot;
	}

	// Token: 0x06001A9F RID: 6815
	private void End()
	{
		// Deactivates before healing so the target's Heal runs only once even if Update is still
		// queued.
		this.active = false;
		this.DoDisable();
		if (this.targetObj != null)
		{
			this.targetObj.SendMessage("Heal", this.power);
		}
	}

	// Token: 0x06001AA0 RID: 6816
	private void Update()
	{
		if (!this.active)
		{
			return;
		}
		// A destroyed target still ends the drain, without a Heal.
		if (this.targetObj != null)
		{
			Vector3 vector = this.targetObj.transform.position + this.pivot;
			// Eases 5% of the remaining gap per frame, so arrival speed depends on frame rate.
			base.transform.position = Vector3.Lerp(base.transform.position, vector, 0.05f);
			if (Vector3.Distance(base.transform.position, vector) < 0.05f)
			{
				this.End();
			}
		}
		else
		{
			this.End();
		}
	}

	// Token: 0x06001AA1 RID: 6817
	private void DoDisable()
	{
		base.CancelInvoke();
		base.gameObject.SetActive(false);
	}

	// Token: 0x04002073 RID: 8307
	private GameObject targetObj;

	// Token: 0x04002074 RID: 8308
	private decimal power;

	// Token: 0x04002075 RID: 8309
	private Vector3 pivot;

	// Token: 0x04002076 RID: 8310
	private bool active = true;
}
