// The start: does the Unity host's part and no more. It builds the scene root that Unity's scene holds
// (a main camera, and AppContextView with its root Transform set as the scene sets it), then runs frames.
//   dotnet run --project example [seconds] [data folder]
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Velterel;

internal static class Program
{
    private const float FrameTime = 1f / 30f;

    private static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        Application.persistentDataPath = Path.GetFullPath(args.Length > 1 ? args[1] : "velterel-data");
        Application.logMessageReceived += (condition, stackTrace, type) =>
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition + (type == LogType.Exception ? Environment.NewLine + stackTrace : ""));

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var contextObject = new GameObject("AppContextView");
        var gameRoot = new GameObject("GameRoot");
        var contextView = contextObject.AddComponent<AppContextView>();
        typeof(AppContextView).GetField("_transformRoot", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(contextView, gameRoot.transform);

        for (float time = 0f; time < seconds; time += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
        Console.WriteLine("Ran " + Time.frameCount + " frames (" + seconds + " s); data in " + Application.persistentDataPath);
    }
}
