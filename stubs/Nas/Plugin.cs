// Stand-in for the AppJJang (NAS) offerwall plugin: a point balance (0 unless a test gives points) that answers by SendMessage to the handler object named at init; the wall opens and closes at once (app pause and resume).
using UnityEngine;
using Nas.Common;

namespace Nas
{
	public class Plugin
	{
		public static readonly Plugin Instance = new Plugin();

		// Stand-in only: the offerwall's server side, kept across restarts of the game.
		public static int balance;
		// Stand-in only: how often the offerwall was opened.
		public static int openCount;

		private const string unit = "point";
		private string handlerName;

		// Stand-in only: the player earns points in the offerwall.
		public static void GivePoints(int points) { balance += points; }

		// Stand-in only: empties the balance and forgets the handler.
		public static void ResetStandIn()
		{
			balance = 0;
			openCount = 0;
			Instance.handlerName = null;
		}

		// With listenUserPoint false (as the game calls it) the balance is reported only when asked.
		public void init(bool listenUserPoint, string userId, string handlerName)
		{
			this.handlerName = handlerName;
		}

		// The wall opens over the game (the app pauses) and the player closes it at once (the app
		// resumes, and the game asks for its points then).
		public void open(string userId)
		{
			openCount++;
			StandIn.ApplicationPause(true);
			Send("NASWallClose", "");
			StandIn.ApplicationPause(false);
		}

		public void getUserPoint()
		{
			Send("NASUserPointSuccess", NasMessage.Join(balance, unit));
		}

		// One point per item.
		public void purchaseItem(string itemId, int purchaseCount)
		{
			if (purchaseCount > balance)
			{
				Send("NASPurchaseItemNotEnoughPoint", NasMessage.Join(itemId, purchaseCount));
			}
			else
			{
				balance -= purchaseCount;
				Send("NASPurchaseItemSuccess", NasMessage.Join(itemId, purchaseCount, balance, unit));
			}
		}

		private void Send(string method, string arg)
		{
			GameObject handler = handlerName == null ? null : GameObject.Find(handlerName);
			if (handler == null)
			{
				Debug.Log("Nas: no handler object " + handlerName + " for " + method);
				return;
			}
			handler.SendMessage(method, arg);
		}
	}
}
