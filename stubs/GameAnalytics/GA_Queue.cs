// Stands in for the GameAnalytics SDK's event queue (GA_Queue): a forced submit marks every event kept so far as sent.
public static class GA_Queue
{
	// How many of GA.Events have been submitted.
	public static int SubmittedCount;

	public static void ForceSubmit()
	{
		SubmittedCount = GA.Events.Count;
	}
}
