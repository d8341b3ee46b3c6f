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

	private static Dictionary<string, Stopwatch> list = new Dictionary<string, Stopwatch>();

	public static void StartProfile(string key)
	{
		list[key] = new Stopwatch();
		list[key].Start();
	}

	public static void StopProfile(string key)
	{
		if (list.ContainsKey(key))
		{
			list[key].Stop();
			System.TimeSpan elapsed = list[key].Elapsed;
			string arg = $"{elapsed.Hours:00}:{elapsed.Minutes:00}:{elapsed.Seconds:00}.{elapsed.Milliseconds:00}";
			string arg2 = "PROFILE";
			UnityEngine.Debug.Log(arg2 + " - #" + key + " " + elapsed.TotalMilliseconds + " | " + arg);
			list.Remove(key);
		}
	}

	public static void Log(string data, int flag = 0, int logGroup = 100)
	{
		string arg = "#AS2";
		UnityEngine.Debug.Log(arg + " | " + data);
	}

	public static void Log(string data, LoggingServices service, int logGroup = 100)
	{
		Log(data, (int)service, logGroup);
	}
}
