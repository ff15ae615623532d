using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Start;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game in this process the way the start program does, after clearing the static state
/// that a previous test left (the facade, singletons, GlobalVariable, the scene).
/// </summary>
public sealed class TestGame : IDisposable
{
    readonly StringWriter m_Log = new StringWriter();
    readonly TextWriter m_Console = Console.Out;
    public GameHost Host { get; private set; }

    public TestGame(bool start = true)
    {
        Reset();
        Console.SetOut(m_Log);
        Host = new GameHost(m_Log);
        if (start) Host.BuildFirstScene();
    }

    /// <summary>Everything printed so far: native-app commands, logs and shows.</summary>
    public string Log { get { return m_Log.ToString(); } }

    /// <summary>Runs script lines and returns what they printed.</summary>
    public string Run(params string[] lines)
    {
        int from = m_Log.GetStringBuilder().Length;
        foreach (var line in lines) Host.Run(line);
        return m_Log.ToString().Substring(from);
    }

    /// <summary>Runs a call and returns what it printed.</summary>
    public string Run2(Action call)
    {
        int from = m_Log.GetStringBuilder().Length;
        call();
        return m_Log.ToString().Substring(from);
    }

    /// <summary>The start-up script of the README: the main menu with version and Bluetooth set.</summary>
    public string ToMainMenu()
    {
        return Run("wait 5", "host RequestVersion 1.0.3", "host Bluetooth Connected");
    }

    /// <summary>A new game at its main menu.</summary>
    public static TestGame MainMenu()
    {
        var game = new TestGame();
        game.ToMainMenu();
        return game;
    }

    /// <summary>The main menu, a mode button and the native app's answer to its device check.</summary>
    public static TestGame Entered(string button, int device)
    {
        var game = MainMenu();
        game.Run("click " + button, "host CheckDevice " + device, "wait 0.6");
        return game;
    }

    public static bool Active(string name) { return GameObject.Find(name) != null; }

    public static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name)?.GetComponent<T>();
    }

    public static T Proxy<T>(string name) where T : class
    {
        return PureMVC.Patterns.Facade.Instance.RetrieveProxy(name) as T;
    }

    /// <summary>Puts a short clip into the AudioManager's sound-effect cache under this name.</summary>
    public static void AddSoundEffect(string name)
    {
        var effects = (Dictionary<string, AudioClip>)typeof(AudioManager).GetField("mResourceCaches", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(AudioManager.Instance);
        effects[name] = Resources.Load<AudioClip>("Audio/BGM/SONG_01");
    }

    /// <summary>Records every notification of these names from now on.</summary>
    public static List<PureMVC.Interfaces.INotification> Capture(params string[] names)
    {
        var recorder = new Recorder(names);
        PureMVC.Patterns.Facade.Instance.RegisterMediator(recorder);
        return recorder.Received;
    }

    class Recorder : PureMVC.Patterns.Mediator
    {
        static int s_Count;
        readonly string[] m_Names;
        public readonly List<PureMVC.Interfaces.INotification> Received = new List<PureMVC.Interfaces.INotification>();
        public Recorder(string[] names) : base("Recorder" + s_Count++) { m_Names = names; }
        public override IList<string> ListNotificationInterests() { return m_Names; }
        public override void HandleNotification(PureMVC.Interfaces.INotification notification) { Received.Add(notification); }
    }

    public void Dispose() { Console.SetOut(m_Console); }

    static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
    }

    static void Reset()
    {
        SetStatic(typeof(PureMVC.Patterns.Facade), "s_Instance", null);
        SetStatic(typeof(ApplicationFacade), "instance", null);
        foreach (var t in new[] { typeof(UIFrontManager), typeof(TimeManager), typeof(LocalizationManager) })
            SetStatic(typeof(Singleton<>).MakeGenericType(t), "_instance", null);
        SetStatic(typeof(AudioManager), "_instance", null);
        SetStatic(typeof(DG.Tweening.DOTweenComponent), "s_Instance", null);
        SetStatic(typeof(EventSystem), "s_Current", null);
        ((System.Collections.IList)typeof(ActionManager).GetField("action_List", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        GlobalVariable.version = null;
        GlobalVariable.versionType = default(CarType);
        GlobalVariable.uiRootObj = null;
        GlobalVariable.canvas = null;
        GlobalVariable.canvasScaler = null;
        GlobalVariable.uiCamera = null;
        GlobalVariable.blueToothStatus = null;
        GlobalVariable.languageType = LanguageType.English;
        GlobalVariable.transformingState = 1;
        EngineLoop.s_Objects.Clear();
        EngineLoop.s_Destroy.Clear();
        EngineLoop.s_Invokes.Clear();
        EngineLoop.s_Coroutines.Clear();
        EngineLoop.s_SceneToLoad = null;
        EngineLoop.s_Quit = false;
        Time.s_Frame = 0;
        Input.s_KeysUp.Clear();
        Input.s_KeysHeld.Clear();
        Input.s_Axes.Clear();
        Input.s_Touches.Clear();
        Input.s_MouseHeld = new bool[3];
        Input.s_Acceleration = Vector3.zero;
        Physics.s_Target = null;
        EventSystem.s_Pressed.Clear();
        Microphone.s_Feed = null;
        Microphone.End(null);
        Microphone.s_Now = () => (double)System.Diagnostics.Stopwatch.GetTimestamp() / System.Diagnostics.Stopwatch.Frequency;
    }
}
