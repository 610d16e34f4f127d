// Plain stand-in for the Google Analytics plugin: its client takes event hits and sends nothing.
public class GoogleAnalytics
{
	public static readonly GoogleAnalytics Client = new GoogleAnalytics();

	public void SendEventHit(string category, string action, string label, int value)
	{
	}
}
