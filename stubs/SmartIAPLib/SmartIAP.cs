// Stands in for the SmartIAPLib in-app purchase store (SmartIAP, SmartIAPItem, SmartIAPStoreType): no price data, and every purchase answered as not paid unless a test sets TestPaysNext.
using System;
using System.Collections.Generic;
using System.Reflection;

// In the global namespace: GuiManager.StoreWindowsAndPopUps.cs names it without importing SmartIAPLib.
public enum SmartIAPStoreType
{
	GooglePlay,
	Samsung
}

namespace SmartIAPLib
{
	public class SmartIAPItem
	{
		public float price;
		public string currency;
	}

	public class SmartIAP
	{
		// A purchase asked of the store.
		public class Order
		{
			public string Sku;
			public string Payload;
			public string OrderId;
			public bool Paid;
		}

		// The script the store answers, by name, as a store plugin answers the game: SManager's
		// PComp(orderId, sku, payload) for a paid order, PFailed(sku, false) for one not paid.
		const string Listener = "SManager";

		static SmartIAP instance;
		static int lastOrder;

		// Test-facing: when set, the next purchase is paid (and the switch goes off again).
		public static bool TestPaysNext;

		public static readonly List<Order> Orders = new List<Order>();

		public static SmartIAP Instance()
		{
			if (instance == null)
				instance = new SmartIAP();
			return instance;
		}

		// The store gives no price data.
		public SmartIAPItem GetItemInfo(string sku)
		{
			return null;
		}

		public void Purchase(string sku, string payload)
		{
			Order order = new Order { Sku = sku, Payload = payload, Paid = TestPaysNext };
			TestPaysNext = false;
			Orders.Add(order);
			if (order.Paid)
			{
				lastOrder++;
				order.OrderId = "order" + lastOrder;
				Answer("PComp", order.OrderId, sku, payload);
			}
			else
			{
				Answer("PFailed", sku, false);
			}
		}

		static void Answer(string method, params object[] args)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type listener = assembly.GetType(Listener);
				if (listener != null)
				{
					listener.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, args);
					return;
				}
			}
		}
	}
}
