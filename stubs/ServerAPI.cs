// Stand-in for the game's server (not rebuilt): it answers from this machine, at once. Its clock is
// this machine's UTC clock moved by clockOffset; isReachable false makes every request fail.
using System;
using System.Collections.Generic;

public static class ServerAPI
{
	public static bool isReachable = true;
	public static TimeSpan clockOffset = TimeSpan.Zero;

	private static DateTime lastCrownBossWinDay = DateTime.MinValue;

	private static DateTime Now
	{
		get { return DateTime.UtcNow + clockOffset; }
	}

	/// <summary>
	/// "time": the server's UTC clock in whole seconds since 1970.
	/// </summary>
	public static void GetServerTime(Action<ServerResponse> callback)
	{
		callback(Respond("time", new DateTimeOffset(Now).ToUnixTimeSeconds()));
	}

	/// <summary>
	/// "valid": true for the first crown boss win of a server UTC day, false after that.
	/// </summary>
	public static void VerifyCrownBoss(Action<ServerResponse> callback)
	{
		bool valid = Now.Date != lastCrownBossWinDay;
		if (isReachable)
		{
			lastCrownBossWinDay = Now.Date;
		}
		callback(Respond("valid", valid));
	}

	private static ServerResponse Respond(string key, object value)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		if (isReachable)
		{
			data[key] = value;
		}
		return new ServerResponse(isReachable, data);
	}
}

public class ServerResponse
{
	private readonly Dictionary<string, object> data;

	public bool IsSuccess { get; private set; }

	public ServerResponse(bool isSuccess, Dictionary<string, object> data)
	{
		IsSuccess = isSuccess;
		this.data = data;
	}

	public bool GetBool(string key, bool defaultValue)
	{
		return data.ContainsKey(key) ? (bool)data[key] : defaultValue;
	}

	public long GetLong(string key, long defaultValue)
	{
		return data.ContainsKey(key) ? (long)data[key] : defaultValue;
	}
}
