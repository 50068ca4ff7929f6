// Stand-in for the game's Unity IAP wrapper: no billing; unpaid unless a test sets paid, then a Google Play style receipt.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;

namespace InAppPurchaseModule
{
	[Serializable]
	public class PurchaseEvent : UnityEvent<string> {}

	public class Purchaser : MonoBehaviour
	{
		static Purchaser instance;
		public static Purchaser Instance
		{
			get
			{
				if (instance == null) {
					GameObject go = new GameObject("Purchaser");
					instance = go.AddComponent<Purchaser>();
					DontDestroyOnLoad(go);
				}
				return instance;
			}
		}

		public PurchaseEvent cb = new PurchaseEvent();

		// set only by tests: the store then completes purchases
		public bool paid;

		static readonly object sync = new object();

		static string Ledger
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("LUREGIRLS_SERVER");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".luregirls", "server");
				Directory.CreateDirectory(dir);
				return Path.Combine(dir, "orders.txt");
			}
		}

		public bool BuyConsumable(string productId)
		{
			if (!paid)
				return false;
			string orderId = "GPA." + Guid.NewGuid().ToString("N");
			lock (sync)
				File.AppendAllText(Ledger, orderId + "\n");
			string json = JsonConvert.SerializeObject(new { orderId = orderId, productId = productId });
			cb.Invoke(JsonConvert.SerializeObject(new { Payload = JsonConvert.SerializeObject(new { json = json }) }));
			return true;
		}

		// true for an order id this store issued
		public static bool Issued(string orderId)
		{
			lock (sync) {
				string path = Ledger;
				return File.Exists(path) && File.ReadAllLines(path).Contains(orderId);
			}
		}
	}
}
