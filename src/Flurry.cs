/// <summary>
/// Creates one shared instance on first use and passes session starts and ends, plain events, and
/// timed event starts and ends to the Flurry Android plugin. RestartSession ends the current
/// session before it starts a new one.
/// </summary>
public class Flurry
{
	private static Flurry _instance = null;

	public static Flurry Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new Flurry();
			}
			return _instance;
		}
	}

	public void StartSession()
	{
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
	}

	public void RestartSession()
	{
		EndSession();
		StartSession();
	}

	public void LogEvent(string message)
	{
		FlurryAndroid.logEvent(message);
	}

	public void LogTimedEventStart(string message)
	{
		FlurryAndroid.logEvent(message, true);
	}

	public void LogTimedEventEnd(string message)
	{
		FlurryAndroid.endTimedEvent(message);
	}

	public void EndSession()
	{
		FlurryAndroid.onEndSession();
	}
}
