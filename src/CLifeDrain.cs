/*
 * Flies this object to a target and heals it on arrival. SetTarget stores the target, amount and
 * offset and starts the flight. Each frame Update closes 5% of the gap to the target's position
 * plus pivot. Within 0.05 of it, the object disables itself and sends "Heal" with the amount.
 */
using UnityEngine;

public class CLifeDrain : MonoBehaviour
{
	private void Start()
	{
	}

	public void OnEnable()
	{
	}

	public void SetTarget(GameObject _targetObj, decimal _power, Vector3 _pivot)
	{
		this.targetObj = _targetObj;
		this.power = _power;
		this.active = true;
		this.pivot = _pivot;
	}

	private void End()
	{
		this.active = false;
		// Deactivating does not stop this method, so the Heal message is still sent.
		this.DoDisable();
		if (this.targetObj != null)
		{
			this.targetObj.SendMessage("Heal", this.power);
		}
	}

	private void Update()
	{
		if (!this.active)
		{
			return;
		}
		// A destroyed target still ends the drain, without a Heal.
		if (this.targetObj != null)
		{
			Vector3 destination = this.targetObj.transform.position + this.pivot;
			base.transform.position = Vector3.Lerp(base.transform.position, destination, 0.05f);
			if (Vector3.Distance(base.transform.position, destination) < 0.05f)
			{
				this.End();
			}
		}
		else
		{
			this.End();
		}
	}

	private void DoDisable()
	{
		base.CancelInvoke();
		base.gameObject.SetActive(false);
	}

	private GameObject targetObj;

	private decimal power;

	private Vector3 pivot;

	private bool active = true;
}
