using System;
using UnityEngine;

/// <summary>
/// Server time: the time the last successful sync got from the server plus the time elapsed since;
/// the device clock stands until then. A failed sync leaves the model unsynced.
/// </summary>
public class SecurityModel : Singleton<SecurityModel> {
	
	private DateTime syncedTime = DateTime.UtcNow;
	private float syncedRealtime;
	private bool syncedToServer = false;
	
	public void SyncServerTime()
	{
		ServerAPI.GetServerTime(delegate(ServerResponse response) {
			syncedToServer = response.IsSuccess;
			if (response.IsSuccess) {
				syncedTime = DateTimeOffset.FromUnixTimeSeconds(response.GetLong("time", 0)).UtcDateTime;
				syncedRealtime = Time.realtimeSinceStartup;
			}
		});
	}
	
	public DateTime GetCurrentTimeUTC()
	{
		return syncedTime.AddSeconds(Time.realtimeSinceStartup - syncedRealtime);
	}
	
	public bool IsSyncedToServer()
	{
		return syncedToServer;
	}
}
