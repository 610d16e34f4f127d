// Plain stand-in for the Google Play plugin's sign-in: connect signs a device account in at once and
// tells the listeners; GooglePlusAPI.ClearDefaultAccount signs it out.

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum GP_ConnectionResultCode { SUCCESS, CANCELED }

public class GooglePlayConnectionResult
{
	public GP_ConnectionResultCode code;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	const string PLAYER_CONNECTED = "player_connected";
	const string PLAYER_DISCONNECTED = "player_disconnected";
	const string CONNECTION_RESULT_RECEIVED = "connection_result_received";

	public static GPConnectionState state { get; private set; }

	internal static bool Connected
	{
		get { return state == GPConnectionState.STATE_CONNECTED; }
	}

	// Signs in the named device account, or the first one when none is named. An account that is
	// not on the device is answered as a cancelled sign-in. Connecting while connected does nothing.
	public void connect(string accountName)
	{
		if (state == GPConnectionState.STATE_CONNECTED)
			return;

		GooglePlayConnectionResult result = new GooglePlayConnectionResult();
		string account = accountName;
		if (account == null && PluginHost.DeviceAccounts.Count > 0)
			account = PluginHost.DeviceAccounts[0];

		if (account == null || !PluginHost.DeviceAccounts.Contains(account))
		{
			result.code = GP_ConnectionResultCode.CANCELED;
			dispatch(CONNECTION_RESULT_RECEIVED, result);
			return;
		}

		state = GPConnectionState.STATE_CONNECTED;
		GooglePlayManager.instance.SignedIn(account);
		result.code = GP_ConnectionResultCode.SUCCESS;
		dispatch(CONNECTION_RESULT_RECEIVED, result);
		dispatch(PLAYER_CONNECTED);
	}

	internal void Disconnect()
	{
		if (state != GPConnectionState.STATE_CONNECTED)
			return;
		state = GPConnectionState.STATE_DISCONNECTED;
		GooglePlayManager.instance.SignedIn(null);
		dispatch(PLAYER_DISCONNECTED);
	}

	internal static void Reset()
	{
		Drop();
		state = GPConnectionState.STATE_DISCONNECTED;
	}
}

public class GooglePlusAPI : SA_Singleton<GooglePlusAPI>
{
	public void ClearDefaultAccount()
	{
		GooglePlayConnection.instance.Disconnect();
	}
}

public class GooglePlayUtils : SA_Singleton<GooglePlayUtils>
{
	// The advertising id is only asked for; nothing here answers it.
	public void GetAdvertisingId()
	{
	}
}
