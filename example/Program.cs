// The start: does the Unity host's part and no more. It builds what the game's scene holds (a main camera,
// AppContextView with its root Transform, and the popup system with its two popup roots), then runs frames.
//   dotnet run --project example [seconds] [data folder]
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Velterel;
using Velterel.View;

public static class Program
{
    private const float FrameTime = 1f / 30f;

    private static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        Application.persistentDataPath = Path.GetFullPath(args.Length > 1 ? args[1] : "velterel-data");
        Application.logMessageReceived += (condition, stackTrace, type) =>
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition + (type == LogType.Exception ? Environment.NewLine + stackTrace : ""));

        BuildScene();
        for (float time = 0f; time < seconds; time += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
        Console.WriteLine("Ran " + Time.frameCount + " frames (" + seconds + " s); data in " + Application.persistentDataPath);
    }

    // The scene as Unity loads it: its serialized references are set as the scene sets them.
    public static AppContextView BuildScene()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var contextObject = new GameObject("AppContextView");
        var gameRoot = new GameObject("GameRoot").transform;
        var popupsUIRoot = new GameObject("PopupsUI").transform;
        popupsUIRoot.SetParent(contextObject.transform, false);
        var popupsGameRoot = new GameObject("PopupsGame").transform;
        popupsGameRoot.SetParent(gameRoot, false);

        var popupsObject = new GameObject("PopupSystem");
        popupsObject.SetActive(false);
        var popups = popupsObject.AddComponent<PopupSystem>();
        SetField(popups, "_transformUIRoot", popupsUIRoot);
        SetField(popups, "_transformGameRoot", popupsGameRoot);
        popupsObject.SetActive(true);

        contextObject.SetActive(false);
        var contextView = contextObject.AddComponent<AppContextView>();
        SetField(contextView, "_transformRoot", gameRoot);
        contextObject.SetActive(true);
        return contextView;
    }

    private static void SetField(object target, string name, object value)
    {
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
