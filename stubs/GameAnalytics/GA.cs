// Stands in for the GameAnalytics SDK for Unity (GA, GA.API.Design / GA.API.Business, GA.SettingsGA): events are kept in memory, in order, and sent nowhere.
using System.Collections.Generic;

public static class GA
{
	// One event as it would be sent.
	public class Event
	{
		public string Category;  // "design" or "business"
		public string EventName;
		public float? Value;     // design events
		public string Currency;  // business events
		public int Amount;       // business events
	}

	public static readonly List<Event> Events = new List<Event>();

	public static GA_Settings SettingsGA = new GA_Settings();

	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName)
			{
				Add(new Event { Category = "design", EventName = eventName });
			}

			public static void NewEvent(string eventName, float eventValue)
			{
				Add(new Event { Category = "design", EventName = eventName, Value = eventValue });
			}
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Add(new Event { Category = "business", EventName = eventName, Currency = currency, Amount = amount });
			}
		}
	}

	static void Add(Event e)
	{
		Events.Add(e);
	}
}

public class GA_Settings
{
	// The area (scene or level) that the following events belong to; the events are kept without it.
	public void SetCustomArea(string customArea)
	{
	}
}
