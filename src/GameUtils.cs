/*
 * Static helpers for an ad cooldown, Unix-second conversions, a once-per-day check and thousands
 * separators.
 */
using System.Linq;
using UnityEngine;
using System;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class GameUtils : MonoBehaviour
{
    public static readonly string LAST_ADS_TICK = "LAST_ADS_TICK";
	private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// Returns true at most once per 180 seconds and stores the time only then. For example, last
	/// 1000 and now 1181 gives true and stores 1181, while now 1100 gives false. With no stored
	/// tick, 0 is used, so the first call returns true.
	/// </summary>
	public static bool CheckAdmobTime()
	{
		bool canShow = false;
		int last_tick;
		int now_tick;
		int subs_tick;
		
		last_tick = PlayerPrefs.GetInt(LAST_ADS_TICK, 0);
		now_tick = GameUtils.GetNowTick();
		subs_tick = now_tick - last_tick;
		if (subs_tick > 180)
		{
			canShow = true;
			PlayerPrefs.SetInt(LAST_ADS_TICK, now_tick);
		}
		
		return canShow;
	}

	public static int GetNowTick()
	{
		// The subtraction ignores DateTimeKind, so this counts local clock seconds.
		TimeSpan span = (System.DateTime.Now.Subtract (Epoch));		
		return (int)span.TotalSeconds;
	}


	public static int ConvertToTimestamp(DateTime value)
	{
		//create Timespan by subtracting the value provided from
		//the Unix Epoch
		TimeSpan span = (value - Epoch);

		//return the total seconds (which is a UNIX timestamp)
		return (int)span.TotalSeconds;
	}

	public static DateTime UnixTimeStampToDateTime( double unixTimeStamp )
	{
		// Unix timestamp is seconds past epoch
		DateTime dtDateTime = Epoch.AddSeconds( unixTimeStamp ).ToUniversalTime();
		return dtDateTime;
	}

	public static bool CheckAnotherday()
	{
		int lastDay = ObscuredPrefs.GetInt("LAST_DAY_DOR_DAILY_REWARD",-1);
		// A stored -1 or any other day returns true once and saves today, so later calls on the
		// same day return false.
		int today = (int)(DateTime.Today.Ticks / TimeSpan.TicksPerDay); // days since 1 January 0001
		Debug.Log("CheckAnotherday / " + lastDay +" // "+ today);
		
		if(lastDay != today){
			ObscuredPrefs.SetInt("LAST_DAY_DOR_DAILY_REWARD", today);
			return true;
		}
		
		return false;
	}

	public static string Commify(int num) 
	{
		string s = num.ToString();
		string r = string.Empty;
		int l = s.Length;
		int mod = l;
		
		for (int i=0; i<l;i++) 
		{
			mod--;
			r += s[i];
			
			// mod counts the digits still to the right, so a comma follows when that count is a
			// nonzero multiple of 3: 1234567 becomes 1,234,567.
			if (mod != 0 && mod % 3 == 0) 
			{
				r += ",";
			}
		}
		return r;
	}
}
