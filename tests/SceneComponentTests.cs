/*
 * Tests for scene helpers and managers. Components are added and set up through script lines (add,
 * set, axis, hold, key, mic) or built in code, then checked by the positions, text, files and
 * output they produce. The audio tests feed the microphone a 16-bit WAV that Wav builds from a
 * Signal of quiet and loud parts. Other tests call SerializeUtility, TimeManager, ActionManager,
 * FreqAnalyzer.FFT, the layout helpers, UIFrontManager and the AI fire instruction directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneComponentTests
{
    [Fact]
    public void CameraControl_MovesWithTheAxesFasterWithShiftAndTurnsWithTheRightButton()
    {
        using (var game = TestGame.MainMenu())
        {
            // The short wait lets the added component start before the axis is held. At
            // sensitivityMove 6, a second of full Vertical axis moves the camera 6 along z.
            // Holding LeftShift gives 18, three times as far, which is checked only to whole
            // units.
            game.Run("add Cam CameraControl", "set Cam CameraControl sensitivityMove 6", "set Cam CameraControl sensitivityX 2",
                "set Cam CameraControl minimumY -60", "set Cam CameraControl maximumY 60", "wait 0.1", "axis Vertical 1");
            var cam = GameObject.Find("Cam").transform;
            float z = cam.localPosition.z;
            game.Run("wait 1");
            Assert.Equal(6f, cam.localPosition.z - z, 1);
            z = cam.localPosition.z;
            game.Run("hold LeftShift", "wait 1", "release LeftShift", "axis Vertical 0");
            Assert.Equal(18f, cam.localPosition.z - z, 0);

            // With Mouse X at 10 and sensitivityX 2, holding the right button turns the camera to
            // 10 × 2 = 20 degrees about y, and it stays there after release.
            game.Run("axis Mouse X 10", "hold Mouse1");
            Assert.Equal(20f, cam.localEulerAngles.y, 1);
            game.Run("release Mouse1", "wait 0.5");
            Assert.Equal(20f, cam.localEulerAngles.y, 1);
        }
    }

    [Fact]
    public void ScreenHelpersAndTestComponents_ShowAndLogWhatTheyMeasure()
    {
        using (var game = TestGame.MainMenu())
        {
            // One run adds and sets up all the tools, waits 1.5 s, presses F and Q and shows two
            // objects, so every check below reads the same printed text.
            string printed = game.Run("add Tools FPSCounter", "add Tools TestRandom", "set Tools TestRandom seed 42",
                "add Tools TestAnimation", "set Tools TestAnimation tips Press 1", "add Tools TestSystemInfo",
                "set Tools TestAnimation animation2 Model_Car", "set Tools TestAnimation list_AnimationState2 Model_Car",
                "add Bar AutoAdaptResolution", "wait 1.5", "key F", "key Q", "show ObjectRoot", "show Tools");
            Assert.Contains("Model_Car playing=CarForward", printed);
            Assert.Contains("label: fps: 60", printed);
            Assert.Contains("label: Press 1", printed);
            Assert.Contains("processorCount - " + Environment.ProcessorCount, printed);
            // Lines with exactly ten commas are taken as the random-number lines. There must be
            // two of them, and the second must read as the first with 42 appended.
            var numbers = printed.Split('\n').Where(l => l.Count(c => c == ',') == 10).ToArray();
            Assert.Equal(2, numbers.Length);
            Assert.Equal(numbers[0].Trim() + "42", numbers[1].Trim());
            Assert.Equal(1080f, ((RectTransform)GameObject.Find("Bar").transform).sizeDelta.y);
        }
    }

    [Fact]
    public void TestCompress_TurnsUnlitIntoLz4AndBack()
    {
        using (var game = TestGame.MainMenu())
        {
            // Q must make Unlit.lz4 from Unlit.bytes, and E must rebuild Unlit.bytes from it byte
            // for byte. Each file is deleted before its key, so only the key can have made it.
            string bytes = Path.Combine(Application.dataPath, "Resources", "Unlit.bytes");
            string lz4 = Path.Combine(Application.dataPath, "Resources", "Unlit.lz4");
            byte[] original = File.ReadAllBytes(bytes);
            File.Delete(lz4);
            game.Run("add Tools TestCompress", "wait 0.1", "key Q");
            Assert.True(File.Exists(lz4));
            File.Delete(bytes);
            game.Run("key E");
            Assert.Equal(original, File.ReadAllBytes(bytes));
        }
    }

    [Fact]
    public void TestPureMVC_StartsTheFacadeAndSendsEveryFrame()
    {
        using (var game = new TestGame(start: false))
        {
            new GameObject("Test", typeof(TestPureMVC));
            EngineLoop.Step();
            Assert.NotNull(TestGame.Proxy<GameProxy>(GameProxy.PROXY_NAME));
            // The capture starts after the first frame, so all 100000 counted sends come from the
            // single next frame.
            var sent = TestGame.Capture(FormPath.main_form.ToString());
            EngineLoop.Step();
            Assert.Equal(100000, sent.Count);
        }
    }

    /// <summary>
    /// Writes a 44100 Hz, mono, 16-bit PCM WAV. The fmt chunk is 16 bytes long, with format 1, one
    /// channel, 88200 bytes per second (44100 × 2) and 2-byte blocks. Each sample is scaled by
    /// 32767 and cut to a short, so 0.8 becomes 26213. BinaryWriter's default UTF-8 writes each
    /// ASCII tag character as one byte.
    /// </summary>
    static string Wav(float[] samples)
    {
        string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "mic.wav");
        var data = samples.SelectMany(v => BitConverter.GetBytes((short)(v * 32767))).ToArray();
        using (var w = new BinaryWriter(File.Create(path)))
        {
            w.Write("RIFF".ToCharArray()); w.Write(36 + data.Length); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(data.Length); w.Write(data);
        }
        return path;
    }

    /// <summary>
    /// Each part gives seconds × 44100 samples that alternate between +level and -level, so a part
    /// at level 0 is silence; for example, (0.5, 0) gives 22050 zeros.
    /// </summary>
    static float[] Signal(params (float seconds, float level)[] parts)
    {
        var list = new List<float>();
        foreach (var (seconds, level) in parts)
            for (int i = 0; i < (int)(seconds * 44100); i++) list.Add(level * (i % 2 == 0 ? 1 : -1));
        return list.ToArray();
    }

    [Fact]
    public void AudioRecord_RecordsTheLoudPartAndPlaysItBack()
    {
        using (var game = TestGame.MainMenu())
        {
            // Half a second of silence, 0.6 s at 0.8, then 1.5 s of silence. After 2.3 s the
            // recording plays on the Microphone source. Its length lies between 0.55 and 1.6 s,
            // and its peak, about 0.8 after the 16-bit round trip, is above 0.7.
            game.Run("mic " + Wav(Signal((0.5f, 0), (0.6f, 0.8f), (1.5f, 0))), "add Rec AudioRecord", "wait 2.3");
            var speaker = TestGame.Find<AudioSource>("Microphone");
            Assert.True(speaker.isPlaying);
            Assert.InRange(speaker.clip.length, 0.55f, 1.6f);
            Assert.True(speaker.clip.m_Data.Max() > 0.7f);
        }
    }

    /// <summary>
    /// The microphone's clock follows game time, so its recording position moves with the test's
    /// waits.
    /// </summary>
    static void GameTimeMicrophone() { Microphone.s_Now = () => Time.time; }

    [Fact]
    public void EnableRecording_CutsOutTheLoudPartAcrossTheClipsWrapAndPlaysIt()
    {
        using (var game = TestGame.MainMenu())
        {
            GameTimeMicrophone();
            // 2.75 s of silence, then 0.5 s at 0.9. The cut clip is named AMicSample and lasts 0.5
            // s to one decimal. At most two of its samples are below 0.8 in size, so the quiet
            // around the loud part was trimmed.
            game.Run("mic " + Wav(Signal((2.75f, 0), (0.5f, 0.9f), (3f, 0))));
            AudioManager.Instance.EnableRecording(true);
            game.Run("wait 4.5");
            var mic = TestGame.Find<AudioSource>("Microphone");
            Assert.NotNull(mic.clip);
            Assert.Equal("AMicSample", mic.clip.name);
            Assert.Equal(0.5f, mic.clip.length, 1);
            Assert.InRange(mic.clip.m_Data.Count(v => Math.Abs(v) < 0.8f), 0, 2);
            AudioManager.Instance.EnableRecording(false);
        }
    }

    [Fact]
    public void EnableRecording_TriggersOnlyAboveTheAmbientLevel()
    {
        using (var game = TestGame.MainMenu())
        {
            GameTimeMicrophone();
            // An ambient level of 0.15 with a 0.3 burst: twice the ambient does not trigger, so no
            // clip reaches the Microphone source.
            game.Run("mic " + Wav(Signal((2f, 0.15f), (0.6f, 0.3f), (1f, 0.15f))));
            AudioManager.Instance.EnableRecording(true);
            game.Run("wait 4");
            Assert.Null(TestGame.Find<AudioSource>("Microphone").clip);
            AudioManager.Instance.EnableRecording(false);
        }
    }

    [Fact]
    public void ConvertToFloatArray_TrimsTheQuietEnds()
    {
        using (var game = TestGame.MainMenu())
        {
            var manager = AudioManager.Instance;
            // With the average at 0.1, samples smaller than 0.1 in size are dropped only at the
            // ends. 0.05 and -0.02 go before the first loud sample, and 0.08 and 0.01 go after the
            // last. The 0.01 between 0.5 and -0.3 stays.
            typeof(AudioManager).GetField("mAvgSample", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, 0.1f);
            var convert = typeof(AudioManager).GetMethod("ConvertToFloatArray", BindingFlags.Instance | BindingFlags.NonPublic);
            var result = (float[])convert.Invoke(manager, new object[] { new List<float> { 0.05f, -0.02f, 0.5f, 0.01f, -0.3f, 0.08f, 0.01f } });
            Assert.Equal(new[] { 0.5f, 0.01f, -0.3f }, result);
        }
    }

    [Fact]
    public void SoundsAndMusic_PlayFromTheirOwnCachesAndSoundsAreStoppedAndRemoved()
    {
        using (var game = TestGame.MainMenu())
        {
            var audio = AudioManager.Instance;
            // SONG_01 is not a sound effect, so CreateSound gives -1, while PlayMusic finds
            // SONG_02 for the BGM source.
            Assert.Equal(-1, audio.CreateSound("SONG_01", false));
            audio.PlayMusic("SONG_02");
            Assert.True(TestGame.Find<AudioSource>("BGM").isPlaying);
            Assert.Equal("SONG_02", TestGame.Find<AudioSource>("BGM").clip.name);

            foreach (var name in new[] { "Horn", "Engine", "Beep" }) TestGame.AddSoundEffect(name);
            int a = audio.CreateSound("Horn", true), b = audio.CreateSound("Engine", true);
            var sourceA = TestGame.Find<AudioSource>("Horn");
            Assert.True(sourceA.isPlaying);
            // Stopping only halts the Horn source. RemoveSound and StopAllSound destroy their
            // objects, which is seen after a short wait because destruction comes at frame end.
            // The Beep made with false is gone after 0.2 s without any call.
            audio.StopSound(a);
            Assert.False(sourceA.isPlaying);
            audio.RemoveSound(a);
            game.Run("wait 0.1");
            Assert.Null(GameObject.Find("Horn"));
            audio.StopAllSound();
            game.Run("wait 0.1");
            Assert.Null(GameObject.Find("Engine"));
            int c = audio.CreateSound("Beep", false);
            game.Run("wait 0.2");
            Assert.Null(GameObject.Find("Beep"));
        }
    }

    /// <summary>
    /// The two types cover an array, a Vector3, a nested object, an auto-property, a list and a
    /// dictionary, so DeepCopy is checked for each kind of member.
    /// </summary>
    [Serializable]
    public class Inner { public int[] values; public string label; }
    [Serializable]
    public class Outer { public int count; public Vector3 place; public Inner inner; public Inner Property { get; set; } public List<Inner> list; public Dictionary<string, Inner> map; }

    [Fact]
    public void SerializeUtility_RoundTripsFilesCopiesDeeplyAndCopiesStreams()
    {
        using (var game = new TestGame(start: false))
        {
            // The sub folder does not exist yet, so writing has to create it.
            string path = Path.Combine(Directory.CreateTempSubdirectory().FullName, "sub/data.json");
            var outer = new Outer { count = 3, place = new Vector3(1, 2, 3), inner = new Inner { values = new[] { 4, 5 }, label = "x" }, Property = new Inner { label = "p" }, list = new List<Inner> { new Inner { label = "l" } }, map = new Dictionary<string, Inner> { { "k", new Inner { label = "m" } } } };
            SerializeUtility.SerializeToFile(path, outer);
            var read = SerializeUtility.DeserializeFormFile<Outer>(path);
            Assert.Equal(3, read.count);
            Assert.Equal(new[] { 4, 5 }, read.inner.values);
            // A missing file gives null and logs the Chinese not-found message rather than
            // throwing.
            Assert.Null(SerializeUtility.DeserializeFormFile<Outer>(path + ".missing"));
            Assert.Contains("找不到文件", game.Log);

            var copy = SerializeUtility.DeepCopy<Outer>(outer);
            Assert.Equal(outer.place, copy.place);
            Assert.NotSame(outer.inner, copy.inner);
            Assert.NotSame(outer.inner.values, copy.inner.values);
            Assert.Equal("p", copy.Property.label);
            Assert.NotSame(outer.Property, copy.Property);
            Assert.Equal("l", copy.list[0].label);
            Assert.NotSame(outer.list[0], copy.list[0]);
            Assert.Equal("m", copy.map["k"].label);
            Assert.NotSame(outer.map["k"], copy.map["k"]);
            copy.inner.values[0] = 9;
            Assert.Equal(4, outer.inner.values[0]);

            var bytes = Enumerable.Range(0, 100).Select(i => (byte)i).ToArray();
            var output = new MemoryStream();
            SerializeUtility.CopyStream(new MemoryStream(bytes), output);
            Assert.Equal(bytes, output.ToArray());
        }
    }

    [Fact]
    public void TimeManager_RunsSingleAndRepeatingTimersAndStopsThem()
    {
        using (new TestGame(start: false))
        {
            var timers = TimeManager.Instance;
            int once = 0, thrice = 0, stopped = 0;
            timers.AddTimer(0.5f, () => once++);
            timers.AddTimer(0.25f, () => thrice++, 3);
            uint stop = timers.AddTimer(0.5f, () => stopped++);
            // Each ActionManager.Update advances the timers by one frame. 15 updates leave 0.25 s
            // of the 0.5 s timer, so a frame is 1/60 s, and the 120 later updates cover 2 s.
            for (int i = 0; i < 15; i++) ActionManager.Update();
            Assert.Equal(0.25f, timers.GetTimerRemain(stop), 2);
            timers.StopTimer(stop);
            Assert.Equal(0f, timers.GetTimerRemain(stop));
            for (int i = 0; i < 120; i++) ActionManager.Update();
            Assert.Equal(1, once);
            Assert.Equal(3, thrice);
            Assert.Equal(0, stopped);

            var now = DateTime.Now;
            long unix = timers.LocalToUnixTime(now.Ticks);
            Assert.Equal(now, timers.UnixTimeToLocal(unix), TimeSpan.FromMilliseconds(1));
        }
    }

    [Fact]
    public void ActionManager_DropsFinishedActions()
    {
        using (new TestGame(start: false))
        {
            int calls = 0;
            // The action is called on each update until it returns true. The second call returns
            // true, so the last three updates do not call it.
            ActionManager.Add(() => ++calls >= 2);
            for (int i = 0; i < 5; i++) ActionManager.Update();
            Assert.Equal(2, calls);
        }
    }

    [Fact]
    public void FFT_ButterflyGivesTheSpectrumOfAPowerOfTwoInput()
    {
        // A unit impulse has a flat spectrum of 1 with no imaginary part. One cosine period over 8
        // samples puts a magnitude of N/2 = 4 in bins 1 and 7 and 0 elsewhere.
        var impulse = FreqAnalyzer.FFT(new float[] { 1, 0, 0, 0 }, false);
        Assert.All(impulse, c => { Assert.Equal(1f, c.Real, 4); Assert.Equal(0f, c.Image, 4); });

        var wave = FreqAnalyzer.FFT(Enumerable.Range(0, 8).Select(n => (float)Math.Cos(2 * Math.PI * n / 8)).ToArray(), false);
        for (int k = 0; k < 8; k++) Assert.Equal(k == 1 || k == 7 ? 4f : 0f, wave[k].ToModule(), 3);
    }

    [Fact]
    public void LayoutHelpers_RepositionAddAndClearChildren()
    {
        using (var game = new TestGame(start: false))
        {
            // The Dot child serves as the template: after the first frame the group has no
            // children, and each AddChild makes a copy named Dot.
            var group = new GameObject("Group", typeof(RectTransform), typeof(HorizontalLayoutGroupExtends));
            var template = new GameObject("Dot", typeof(RectTransform));
            template.transform.SetParent(group.transform);
            var background = new GameObject("Background", typeof(RectTransform));
            var adapter = group.AddComponent<LayoutGroupAdapter>();
            adapter.layoutGroup = group.GetComponent<HorizontalLayoutGroupExtends>();
            adapter.layoutGroup.spacing = 10;
            adapter.layoutGroupTrans = (RectTransform)group.transform;
            adapter.backgroundTrans = (RectTransform)background.transform;
            adapter.contentSize = 100;
            EngineLoop.Step();

            var extends = group.GetComponent<HorizontalLayoutGroupExtends>();
            Assert.Equal(0, group.transform.childCount);
            for (int i = 0; i < 3; i++) Assert.Equal("Dot", extends.AddChild().name);
            // Three children 100 wide with spacing 10 give the group 3 × 100 + 2 × 10 = 320, and
            // the background is 20 wider at 340.
            adapter.Reposition();
            Assert.Equal(340f, adapter.backgroundTrans.sizeDelta.x);
            Assert.Equal(320f, adapter.layoutGroupTrans.sizeDelta.x);

            // Cleared children go at frame end, so the Step comes before the Reposition that hides
            // the empty background.
            extends.Clear();
            EngineLoop.Step();
            adapter.Reposition();
            Assert.False(background.activeSelf);
        }
    }

    [Fact]
    public void UIFrontManager_AddsShowsHidesRemovesAndAnimatesObjects()
    {
        using (var game = TestGame.MainMenu())
        {
            var front = UIFrontManager.Instance;
            var box = new GameObject("Box", typeof(Animation));
            box.GetComponent<Animation>().m_Clips = new[] { new AnimationClip { name = "Spin", length = 1 } };
            // AddObject moves the object to layer 5, Unity's built-in UI layer.
            front.AddObject("Box", box);
            Assert.Equal(5, box.layer);
            front.HideAll();
            front.ShowOne("Box");
            Assert.True(box.activeSelf);
            front.PlayAnimation("Box", "Spin");
            Assert.True(box.GetComponent<Animation>().IsPlaying("Spin"));
            front.HideAll();
            Assert.False(box.activeSelf);

            // The glass effect fades: its alpha is about 0.5 after 0.5 s, and the object is hidden
            // by 1.1 s.
            front.ShowGlassBreakEffect();
            var glass = GameObject.Find("GlassEffect");
            game.Run("wait 0.5");
            Assert.Equal(0.5f, glass.GetComponent<Renderer>().material.m_Colors["_Color"].a, 1);
            game.Run("wait 0.6");
            Assert.False(glass.activeSelf);

            // After removal and one frame the object is destroyed, and showing it again only logs
            // that the name is unknown.
            front.RemoveObject("Box");
            game.Run("wait 0.1");
            Assert.True(box == null);
            front.ShowOne("Box");
            Assert.Contains("couldn't obtain object with name : Box", game.Log);
        }
    }

    [Fact]
    public void InstructionFire_FiresForFiveSecondsThenSlides()
    {
        using (var game = TestGame.MainMenu())
        {
            // The car panel is entered the way the menu does it, then a fire instruction is queued
            // on the car's AI. FireDown comes within 1.1 s and FireUp within the next 5 s, after
            // which the car is no longer in the Fire state.
            game.Run("click Button_Control", "host CheckDevice 0", "wait 0.6");
            var car = (CarController)UnityEngine.Object.FindObjectOfType(typeof(CarController));
            car.AIController.AddInstruction(new GarbeVel.Instruction.AIController.InstructionFire(car));
            Assert.Contains("[NativeApp] FireDown", game.Run("wait 1.1"));
            Assert.Contains("[NativeApp] FireUp", game.Run("wait 5"));
            Assert.NotEqual(GarbeVel.Car.CarState.Fire, car.CurrentState.State);
        }
    }
}
