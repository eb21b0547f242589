// Stands in for Unity Analytics: the service isn't rebuilt, so events are taken and recorded nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature) { }
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) { }
	}
}
