/*
 * Times named code sections using stopwatches kept in a shared static dictionary, and writes
 * tagged lines to the Unity console. StartProfile must come before StopProfile for a key.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class ProfilerUtils
{
	public class ProfilingGroupes
	{
		public const int PurchasesGroup = 1;

		public const int ContentUpdater = 2;

		public const int InternetConnection = 3;

		public const int SocialFeatures = 4;

		public const int Animals = 5;

		public const int Other = 100;
	}

	public enum LoggingServices
	{
		Sound = 1
	}

	private const bool LogsON = true;

	private static readonly int[] ActiveLogGroupes = new int[1] { 100 };

	private static Dictionary<string, Stopwatch> stopwatches = new Dictionary<string, Stopwatch>();

	public static void StartProfile(string key)
	{
		// Reassigning the key restarts timing if that key is already running.
		stopwatches[key] = new Stopwatch();
		stopwatches[key].Start();
	}

	public static void StopProfile(string key)
	{
		if (stopwatches.ContainsKey(key))
		{
			stopwatches[key].Stop();
			System.TimeSpan elapsed = stopwatches[key].Elapsed;
			// Milliseconds pad to two digits only, so 7 ms shows ".07" and 123 ms ".123".
			string elapsedText = $"{elapsed.Hours:00}:{elapsed.Minutes:00}:{elapsed.Seconds:00}.{elapsed.Milliseconds:00}";
			string tag = "PROFILE";
			UnityEngine.Debug.Log(tag + " - #" + key + " " + elapsed.TotalMilliseconds + " | " + elapsedText);
			// Removing the entry makes a repeated stop for this key log nothing.
			stopwatches.Remove(key);
		}
	}

	public static void Log(string data, int flag = 0, int logGroup = 100)
	{
		string tag = "#AS2";
		UnityEngine.Debug.Log(tag + " | " + data);
	}

	public static void Log(string data, LoggingServices service, int logGroup = 100)
	{
		// Passes the service's numeric value as the flag.
		Log(data, (int)service, logGroup);
	}
}
