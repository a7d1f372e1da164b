// Stand-in for the AppJJang (NAS) plugin's handler base: receives the plugin's messages (one '|'-joined string each) and calls the overridable callbacks.
using UnityEngine;
using Nas.Common;

namespace Nas
{
	public abstract class EventHandler : MonoBehaviour
	{
		public virtual void OnNASWallClose() { }
		public virtual void OnUserPointSuccess(int point, string unit) { }
		public virtual void OnUserPointError(int code) { }
		public virtual void OnPurchaseItemSuccess(string itemId, int purchaseCount, int point, string unit) { }
		public virtual void OnPurchaseItemNotEnoughPoint(string itemId, int purchaseCount) { }
		public virtual void OnPurchaseItemError(string itemId, int purchaseCount, int errorCode) { }

		protected void NASWallClose(string msg) { OnNASWallClose(); }

		protected void NASUserPointSuccess(string msg)
		{
			string[] a = NasMessage.Split(msg);
			OnUserPointSuccess(int.Parse(a[0]), a[1]);
		}

		protected void NASPurchaseItemSuccess(string msg)
		{
			string[] a = NasMessage.Split(msg);
			OnPurchaseItemSuccess(a[0], int.Parse(a[1]), int.Parse(a[2]), a[3]);
		}

		protected void NASPurchaseItemNotEnoughPoint(string msg)
		{
			string[] a = NasMessage.Split(msg);
			OnPurchaseItemNotEnoughPoint(a[0], int.Parse(a[1]));
		}
	}
}
