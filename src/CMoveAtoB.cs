/*
 * Eases this object toward a target by 2% of the gap per frame. Once within 0.1, or once the
 * target is gone, it stops and disables itself 2 seconds later. SetTarget cancels a pending
 * disable, so reuse restarts cleanly.
 */
using UnityEngine;

public class CMoveAtoB : MonoBehaviour
{
	private void Start()
	{
	}

	public void OnEnable()
	{
	}

	public void SetTarget(GameObject _targetObj)
	{
		this.targetObj = _targetObj;
		this.active = true;
		base.CancelInvoke("DoDisable");
	}

	private void Update()
	{
		if (!this.active)
		{
			return;
		}
		if (this.targetObj != null)
		{
			base.transform.position = Vector3.Lerp(base.transform.position, this.targetObj.transform.position, 0.02f);
			if (Vector3.Distance(base.transform.position, this.targetObj.transform.position) < 0.1f)
			{
				this.active = false;
				base.Invoke("DoDisable", 2f);
			}
		}
		else
		{
			this.active = false;
			base.Invoke("DoDisable", 2f);
		}
	}

	private void DoDisable()
	{
		base.gameObject.SetActive(false);
	}

	private GameObject targetObj;

	private bool active = true;
}
