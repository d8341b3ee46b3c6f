// The tests' host: starts the game as example/ does (its scene: a main camera, AppContextView with its root Transform,
// the popup system; then frames on the UnityEngine stand-in), and reaches the context through its own binders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;
using Velterel.View.Components;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Velterel.Tests
{
    internal sealed class GameHost : IDisposable
    {
        public const float FrameTime = 1f / 30f;

        public readonly List<string> Log = new List<string>();
        public readonly string DataPath;
        public AppContextView ContextView { get; private set; }

        // A new process of the game, on a fresh data folder or the one of an earlier run (to read its PlayerPrefs back).
        public GameHost(string dataPath = null, bool start = true)
        {
            Engine.Reset();
            FreshProcessStatics();
            DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "velterel-tests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = DataPath;
            UnityEngine.Random.InitState(7);
            Application.logMessageReceived += OnLog;
            if (start)
            {
                Start();
            }
        }

        // The game's static state as a new process has it (the tests share one process).
        private static void FreshProcessStatics()
        {
            typeof(ShowMainMenuCommand).GetField("_isShowingMenuFirstTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
            typeof(ChallengesModel).GetField("_viewedAnimals", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            User.GuidedExpMuseumProgress.Clear();
            User.GuidedExpFairProgress.Clear();
            Velterel.Constants.Config.FarmAndIceWasShowedByMoving = false;
        }

        public MVCSContext Context
        {
            get { return (MVCSContext)ContextView.context; }
        }

        public IEventDispatcher Dispatcher
        {
            get { return Context.dispatcher; }
        }

        public void Start()
        {
            ContextView = Program.BuildScene();
            Frames(2);
        }

        public void Frames(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Frame(FrameTime);
            }
        }

        public void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / FrameTime));
        }

        // A finger put down on the point of the screen that shows target, and lifted in the next frame: what the
        // game's touch handling reads through Input.
        public void Touch(Transform target)
        {
            TouchAt(ScreenPoint(target.position));
        }

        // A finger put down on the middle of a collider (an area animal's lies off its transform), lifted next frame.
        public void Touch(Collider2D collider)
        {
            TouchAt(ScreenPoint(collider.bounds.center));
        }

        private void TouchAt(Vector2 point)
        {
            Input.SetTouches(new UnityEngine.Touch { position = point, phase = TouchPhase.Began });
            Frames();
            Input.SetTouches(new UnityEngine.Touch { position = point, phase = TouchPhase.Ended });
            Frames();
        }

        // What a view's mediator does: dispatch on the context dispatcher.
        public void Send(object evt, object data = null)
        {
            AsUnity(() => Dispatcher.Dispatch(evt, data));
        }

        // A view's own call or a dispatch: as in Unity, an exception thrown on the way (a screen prefab that is not
        // here) is logged and the game goes on.
        public static void AsUnity(Action call)
        {
            try
            {
                call();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // A private field (of the object's class or a base class), read as the game holds it.
        public static object GetField(object target, string name)
        {
            return FieldOf(target, name).GetValue(target);
        }

        private static FieldInfo FieldOf(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                {
                    return field;
                }
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        // Records every dispatch of evt on the context dispatcher. Bound commands run before listeners,
        // so the record is made even when MainView's handler then fails on a missing screen prefab.
        public List<IEvent> Record(object evt)
        {
            Context.commandBinder.Bind(evt).To<RecordCommand>();
            List<IEvent> seen;
            if (!RecordCommand.Seen.TryGetValue(evt, out seen))
            {
                seen = new List<IEvent>();
                RecordCommand.Seen[evt] = seen;
            }
            return seen;
        }

        // The context's instance for T, taken through the injection binder as a command gets it.
        public T Get<T>()
        {
            object key = typeof(T);
            Context.commandBinder.Bind(key).To<GetCommand<T>>().Once();
            Dispatcher.Dispatch(key);
            return GetCommand<T>.Last;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            RecordCommand.Seen.Clear();
            Engine.Reset();
        }

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            Log.Add(type == LogType.Log ? condition : type + ": " + condition);
        }

        // The pre-menu and the parental gate as a user passes them.

        // The opened screen, popup or part of type T, found in the scene as Unity finds it.
        public static T Find<T>() where T : UnityEngine.Object
        {
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        // A finger lifted on the named child of a screen (or on the screen itself): Unity's event system calls its click handlers.
        public void Tap(Component screen, string path = null)
        {
            Transform target = path == null ? screen.transform : screen.transform.Find(path);
            foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            {
                AsUnity(() => handler.OnPointerClick(new PointerEventData()));
            }
            Frames();
        }

        // From the start: taps the game cover, confirms the offered language and skips the kid; the main menu is asked for.
        public void PassPremenu()
        {
            Seconds(1);
            Tap(Find<LoadingBackground>());
            Seconds(2);
            Tap(Find<ConfirmLanguageView>(), "ButtonConfirm");
            Seconds(2);
            Tap(Find<ChooseUserView>(), "StandBy/ButtonSkip");
            Seconds(2);
        }

        // Answers the open parental gate: reads the three asked numbers off its question and turns their toggles on.
        public void PassParentalGate()
        {
            ParentalGate gate = Find<ParentalGate>();
            string[] words = gate.transform.Find("QuestText").GetComponent<Text>().text.Split(new[] { ", " }, StringSplitOptions.None);
            string[] numbers = { "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };
            foreach (string word in words)
            {
                int number = Array.FindIndex(numbers, n => LocalizationModel.GetStringFor(n) == word) + 1;
                AsUnity(() => gate.transform.Find("Toggles/" + number).GetComponent<Toggle>().isOn = true);
            }
            Seconds(1);
        }

        // A screen's collectibles button (the main menu's if none is named): the collectibles screen of the screen's
        // area, once the between screen is gone.
        public CollectiblesUIView OpenCollectibles(Component screen = null, string button = "Buttons/Collectibles")
        {
            Tap(screen ?? Find<MainMenuUIView>(), button);
            Seconds(2);
            return Find<CollectiblesUIView>();
        }

        // The main menu and the areas, reached as a user reaches them.

        // From the main menu as it opens: skips the adult tutorial of a first launch and runs frames until the menu
        // takes taps (its first showing glimpses at both neighbours first).
        public MainMenuManager MenuReady()
        {
            var tutorial = Find<Tutorial>();
            if (tutorial != null)
            {
                Tap(tutorial, "Skip");
            }
            var ui = Find<MainMenuUIView>();
            var menu = Find<MainMenuManager>();
            Func<bool> ready = () => (bool)GetField(ui, "_isUIEnabled") && (bool)GetField(menu, "canClickOnLocation")
                && !(bool)GetField(menu, "_scrollingInProgress") && menu.GetComponent<MainMenuScroller>().IsEnabled();
            for (int i = 0; i < 400 && !ready(); i++)
            {
                Frames();
            }
            return menu;
        }

        // From the main menu showing Jungle: taps the area and runs frames until AreaManager has opened it, its
        // buttons shown.
        public AreaManager EnterJungle()
        {
            Touch(MenuReady().transform);
            Seconds(3f);
            return Find<AreaManager>();
        }

        // In an area: touches its first animal until the area's buttons take presses (a first launch's guided tour
        // asks for its three actions), presses the fair button and runs frames until the fair is there. Its game
        // buttons are its children Offline, Trivia, Music, Match and Memo: touch them with Touch.
        public BaseFairMenuView ToFair()
        {
            var manager = Find<AreaManager>();
            var ui = Find<BaseAreaMenuUIView>();
            for (int i = 0; i < 3 && !ui.IsEnabled(); i++)
            {
                Touch(manager.GetComponentsInChildren<BaseAnimalItem>()[0].GetComponent<Collider2D>());
                Seconds(0.5f);
            }
            ui.transform.Find("Buttons/Fair").GetComponent<UnityEngine.UI.Button>().Press();
            Seconds(1f);
            return manager.GetComponentsInChildren<BaseFairMenuView>()[0];
        }

        // A finger put down over target, moved dx pixels along the screen in eight steps, and lifted.
        public void Swipe(Transform target, float dx)
        {
            Vector2 start = ScreenPoint(target.position);
            for (int i = 0; i <= 9; i++)
            {
                TouchPhase phase = i == 0 ? TouchPhase.Began : i == 9 ? TouchPhase.Ended : TouchPhase.Moved;
                Input.SetTouches(new UnityEngine.Touch { position = start + new Vector2(dx * Math.Min(i, 8) / 8f, 0f), phase = phase });
                Frames();
            }
        }

        private static Vector2 ScreenPoint(Vector3 world)
        {
            Camera camera = Camera.main;
            Vector3 offset = (world - camera.transform.position) * (Screen.height / (2f * camera.orthographicSize));
            return new Vector2(Screen.width * 0.5f + offset.x, Screen.height * 0.5f + offset.y);
        }

        // A finger put down on from, moved in steps to where to is, and lifted there, as a drag is read
        // through Input (the screen point of a world point as Touch takes it).
        public void Drag(Transform from, Transform to, int steps = 4)
        {
            Vector2 start = ScreenPoint(from.position), end = ScreenPoint(to.position);
            Input.SetTouches(new UnityEngine.Touch { position = start, phase = TouchPhase.Began });
            Frames();
            for (int i = 1; i <= steps; i++)
            {
                Input.SetTouches(new UnityEngine.Touch { position = Vector2.Lerp(start, end, (float)i / steps), phase = TouchPhase.Moved });
                Frames();
            }
            Input.SetTouches(new UnityEngine.Touch { position = end, phase = TouchPhase.Ended });
            Frames();
        }

        public class RecordCommand : EventCommand
        {
            public static readonly Dictionary<object, List<IEvent>> Seen = new Dictionary<object, List<IEvent>>();

            [Inject]
            public IEvent Event { get; set; }

            public override void Execute()
            {
                Seen[Event.type].Add(Event);
            }
        }

        public class GetCommand<T> : EventCommand
        {
            public static T Last;

            [Inject]
            public T Value { get; set; }

            public override void Execute()
            {
                Last = Value;
            }
        }

    }
}
