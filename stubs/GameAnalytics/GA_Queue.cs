// Stands in for the GameAnalytics SDK's event queue (GA_Queue): the events are sent nowhere, so a forced submit has
// nothing to do.
public static class GA_Queue
{
	public static void ForceSubmit()
	{
	}
}
