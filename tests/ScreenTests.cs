/*
 * Drives the pattern, voice, user-guide and information screens through TestGame, and each test
 * starts from a freshly reset game, either at its main menu or inside a mode entered from it.
 * Tests feed script lines (clicks, host messages, waits, key presses) to the host. They then
 * assert on the printed native-app commands, on which named GameObjects are present in the scene,
 * and on proxy state, read directly or through notifications captured by a recording mediator.
 * Private fields are reached by reflection, so renaming them breaks these tests at run time, not
 * at compile time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    /// <summary>
    /// Passing true includes inactive children, so hidden queued moves still count. The array
    /// follows hierarchy order, which the tests compare with the order of clicks.
    /// </summary>
    static Button[] Moves() { return GameObject.Find("LayoutGroup_Selection").GetComponentsInChildren<Button>(true).ToArray(); }

    [Fact]
    public void Pattern_QueuesRunsPausesResumesAndCloses()
    {
        // Entered clicks the mode button, answers the device check with 2 and waits 0.6 seconds
        // for the panel to open.
        using (var game = TestGame.Entered("Button_Pattern", 2))
        {
            // The device check was printed while entering, so this reads the whole Log rather than
            // a Run result.
            Assert.Contains("[NativeApp] CheckDevice 4", game.Log);
            game.Run("click Button_Forward", "click Button_Backward", "click Button_Transforming");
            // Each click appends one selection entry in click order; Button_Transforming yields
            // Selection_Transform.
            Assert.Equal(new[] { "Selection_Forward", "Selection_Backward", "Selection_Transform" }, Moves().Select(b => b.name));
            Assert.Single(GameObject.Find("LayoutGroup_Index").transform.Cast<Transform>());

            // Confirm sends the whole queue as one Pattern_Confirm line, with one code per move in
            // queue order.
            Assert.Contains("[NativeApp] Pattern_Confirm 2002 2003 2011", game.Run("click Button_Confirm"));
            // While running, Pause and the arrow image are shown and Confirm is hidden.
            Assert.True(TestGame.Active("Button_Pause") && !TestGame.Active("Button_Confirm") && TestGame.Active("Image_Selection_Arror"));

            // A finished move stays in the list but is no longer interactable.
            game.Run("host Pattern_Finish 2002");
            Assert.False(Moves()[0].interactable);
            Assert.Contains("[NativeApp] Stop", game.Run("click Button_Pause"));
            Assert.True(TestGame.Active("Button_Confirm"));
            // Resuming re-sends only the unfinished moves: 2002 was finished, so the line is "2003
            // 2011".
            Assert.Contains("[NativeApp] Pattern_Confirm 2003 2011", game.Run("host Pattern_Pause 0"));
            game.Run("host Pattern_Finish 2003", "host Pattern_Finish 2011");
            // Once every sent code has finished, all moves become interactable again and the arrow
            // hides.
            Assert.All(Moves(), b => Assert.True(b.interactable));
            Assert.True(TestGame.Active("Button_Confirm") && !TestGame.Active("Image_Selection_Arror"));

            game.Run("click Button_Confirm");
            // Losing focus during a confirmed run sends Stop, as Pause does.
            Assert.Contains("[NativeApp] Stop", game.Run("focus false"));
            // The wait lets the destroyed selection entries go before Moves is read.
            game.Run("click Button_Resetting", "wait 0.1");
            Assert.Empty(Moves());

            // A close aimed at UI_Pattern leaves the open message list in place, and a single
            // Escape then removes both the list and the pattern panel.
            GlobalFunction.SendNotification(NotificationName.SHOW_MESSAGE_NO_BUTTON, "Tip");
            GlobalFunction.SendNotification(NotificationDefine.CLOSE_MessageList, "UI_Pattern");
            Assert.True(TestGame.Active("UI_MessageList_OTHER"));
            game.Run("key Escape", "wait 0.1");
            Assert.False(TestGame.Active("UI_MessageList_OTHER"));
            Assert.False(TestGame.Active("UI_Pattern"));
            Assert.True(TestGame.Active("UI_MainMenu"));
        }
    }

    [Fact]
    public void PatternProxy_LimitsMovesKeepsProgressOverPauseRefusesAWrongFinishAndResets()
    {
        using (var game = TestGame.Entered("Button_Pattern", 2))
        {
            var proxy = TestGame.Proxy<PatternProxy>(PatternProxy.PROXY_NAME);
            // Captures Showdown notifications, whose Body is 1 after the first accepted finish and
            // 2 after the second.
            var steps = TestGame.Capture(PatternNotify.Showdown);
            // Eleven alternating moves are added, but only ten are kept and Pattern_Full is
            // printed.
            for (int i = 0; i < 11; i++) proxy.AddInstruction(i % 2 == 0 ? APICommand.Forward : APICommand.Backward);
            Assert.Contains("[NativeApp] Pattern_Full", game.Log);
            Assert.Equal(10, Moves().Length);

            proxy.StartExecute(false);
            // Execution expects Forward first, so a Backward finish logs "not match" and does not
            // advance.
            proxy.PatternFinish(APICommand.Backward);
            Assert.Contains("not match", game.Log);
            proxy.PatternFinish(APICommand.Forward);
            Assert.Equal(1, steps.Last().Body);

            proxy.Pause();
            Assert.False(proxy.CheckExecuting());
            // Passing true resumes without restarting, so progress stays at 1 and the next
            // expected move is the second one, Backward.
            proxy.StartExecute(true);
            Assert.True(proxy.CheckExecuting());
            Assert.Equal(1, steps.Last().Body);
            proxy.PatternFinish(APICommand.Backward);
            Assert.Equal(2, steps.Last().Body);

            proxy.Reset();
            // The wait lets the cleared selection entries be destroyed.
            game.Run("wait 0.1");
            Assert.False(proxy.CheckExecuting());
            Assert.Empty(Moves());
            // With an empty queue, starting only logs that nothing needs to run.
            proxy.StartExecute(false);
            Assert.Contains("No any pattern need to excute", game.Log);
        }
    }

    [Fact]
    public void PatternPaging_WrapsAroundAtBothEnds()
    {
        using (var game = TestGame.Entered("Button_Pattern", 2))
        {
            var panel = Object.FindObjectOfType(typeof(UI_Pattern)) as UI_Pattern;
            // Setting _maxPage to 1 gives two pages, 0 and 1.
            var maxPage = typeof(UI_Pattern).GetField("_maxPage", BindingFlags.Instance | BindingFlags.NonPublic);
            var page = typeof(UI_Pattern).GetField("_indexPage", BindingFlags.Instance | BindingFlags.NonPublic);
            maxPage.SetValue(panel, 1);

            // From page 0 an offset of -1 wraps to page 1, and from page 1 an offset of +1 wraps
            // back to 0; Button_Forward is shown only on page 0.
            panel.Refresh(-1);
            Assert.Equal(1, page.GetValue(panel));
            Assert.False(TestGame.Active("Button_Forward"));
            panel.Refresh(1);
            Assert.Equal(0, page.GetValue(panel));
            Assert.True(TestGame.Active("Button_Forward"));
            // From page 0 an offset of 3 over two pages lands on page 1.
            panel.Refresh(3);
            Assert.Equal(1, page.GetValue(panel));
        }
    }

    [Fact]
    public void Voice_SlidesTheInstructionsRecordsShowsResultsAndCloses()
    {
        using (var game = TestGame.Entered("Button_Voice", 3))
        {
            var instruction = GameObject.Find("RectTrans_Instruction").transform;
            Assert.False(TestGame.Active("RectTrans_Instruction_Voice"));
            Assert.True(TestGame.Active("Text_CopyRight"));
            // After one second the instruction strip rests at x = -600; each arrow click slides it
            // 800 units and then waits for the tween.
            game.Run("wait 1");
            Assert.Equal(-600f, instruction.localPosition.x, 1);
            game.Run("click Button_Left", "wait 1");
            Assert.Equal(-1400f, instruction.localPosition.x, 1);
            game.Run("click Button_Right", "wait 1");
            Assert.Equal(-600f, instruction.localPosition.x, 1);

            // Pressing Record sends VoiceControl_Start and shows the recording effect, and
            // releasing it sends VoiceControl_End.
            Assert.Contains("[NativeApp] VoiceControl_Start", game.Run("down Button_Record"));
            Assert.True(TestGame.Active("Image_RecordingEffect"));
            Assert.Contains("[NativeApp] VoiceControl_End", game.Run("up Button_Record"));
            // A result of 1 shows only the success effect and 0 shows only the error effect;
            // VoiceControl_Finish hides both.
            game.Run("host VoiceControl_ShowResult 1");
            Assert.True(TestGame.Active("Image_SucceesEffect") && !TestGame.Active("Image_ErrorEffect"));
            game.Run("host VoiceControl_ShowResult 0");
            Assert.True(TestGame.Active("Image_ErrorEffect") && !TestGame.Active("Image_SucceesEffect"));
            game.Run("host VoiceControl_Finish");
            Assert.False(TestGame.Active("Image_ErrorEffect") || TestGame.Active("Image_SucceesEffect"));

            Assert.False(TestGame.Active("Text_CopyRight"));

            game.Run("click Button_Back", "wait 0.1");
            Assert.False(TestGame.Active("UI_Voice"));
            Assert.True(TestGame.Active("UI_MainMenu"));
        }
    }

    [Fact]
    public void UserGuide_StepsThroughTheVoiceGroupWithTapsOffThenCloses()
    {
        using (var game = TestGame.Entered("Button_Voice", 3))
        {
            // While the guide shows, touch input on UIFrontManager is turned off, checked by
            // reflection.
            game.Run("host EnableUserGuide true", "wait 0.6");
            Assert.Equal("Hold the button and speak.", TestGame.Find<Text>("Hint_1").text);
            Assert.False((bool)typeof(UIFrontManager).GetField("touchEnabled", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIFrontManager.Instance));

            // The toggle sends EnableUserGuide 0.
            Assert.Contains("[NativeApp] EnableUserGuide 0", game.Run("click Toggle_DontShow"));
            // The first tap moves to Hint_2; the tap after the last hint closes the guide and
            // turns touch back on.
            game.Run("click Image_Touch");
            Assert.True(TestGame.Active("Hint_2") && !TestGame.Active("Hint_1"));
            game.Run("click Image_Touch", "wait 0.1");
            Assert.False(TestGame.Active("UI_UserGuide"));
            Assert.True((bool)typeof(UIFrontManager).GetField("touchEnabled", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIFrontManager.Instance));
        }
    }

    [Fact]
    public void UserGuide_EndingAGroupRemovesTheGroupsOfItsPrefix()
    {
        using (var game = new TestGame())
        {
            game.ToMainMenu();
            // Builds a UI_UserGuide by hand with four groups; UI_Information-Bluetooth is given no
            // hint child.
            var root = new GameObject("Guide", typeof(RectTransform));
            var panel = root.AddComponent<UI_UserGuide>();
            panel.Image_Touch = new GameObject("Touch", typeof(Image)).GetComponent<Image>();
            panel.Toggle_DontShow = new GameObject("Toggle", typeof(Toggle)).GetComponent<Toggle>();
            panel.UserGuide = new GameObject("UserGuide", typeof(RectTransform)).transform as RectTransform;
            foreach (var name in new[] { "UI_Pattern-Bluetooth_A_1", "UI_Pattern-Bluetooth_B", "UI_Voice-Bluetooth", "UI_Information-Bluetooth" })
            {
                var group = new GameObject(name);
                group.transform.SetParent(panel.UserGuide);
                if (name != "UI_Information-Bluetooth") new GameObject("Hint").transform.SetParent(group.transform);
            }
            var oldPlayer = TestGame.Capture(E_NotificationType.GuideEffect_OldPlayer);
            panel.Initialize();

            panel.ShowUserGuide("UI_Information-Bluetooth");
            // A group without hints leaves the touch image hidden.
            Assert.False(panel.Image_Touch.gameObject.activeSelf);
            panel.ShowUserGuide("UI_Pattern-Bluetooth_A_1");
            // Ending the group's only hint removes both groups that start with
            // UI_Pattern-Bluetooth; after the wait only UI_Voice-Bluetooth is left.
            panel.Next();
            game.Run("wait 0.1");
            Assert.Equal(new[] { "UI_Voice-Bluetooth" }, panel.UserGuide.Cast<Transform>().Select(t => t.name));
            // No GuideEffect_OldPlayer is sent while a group remains.
            Assert.Empty(oldPlayer);

            panel.ShowUserGuide("UI_Voice-Bluetooth");
            // Ending UI_Voice-Bluetooth, the last group, sends GuideEffect_OldPlayer exactly once.
            panel.Next();
            Assert.Single(oldPlayer);
        }
    }

    [Fact]
    public void Information_OpensWithTheCurrentLanguageTextAndBackShowsTheMenu()
    {
        using (var game = new TestGame())
        {
            game.ToMainMenu();
            game.Run("host ChangeLanguage 1");
            // The tip message is dismissed before the information panel opens.
            GlobalFunction.SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
            GlobalFunction.SendNotification(NotificationName.UI_OPEN_INFORMATION);
            game.Run("wait 0.6");
            // With language 1 set by the host, the panel shows that language's text and its
            // scrollbar value is 1.
            Assert.StartsWith("用方向盘", TestGame.Find<Text>("Text_Information").text);
            Assert.Equal(1f, TestGame.Find<Scrollbar>("Scrollbar_Vertical").value);

            game.Run("click Button_Back", "wait 0.1");
            Assert.False(TestGame.Active("UI_Information"));
            Assert.True(TestGame.Active("UI_MainMenu"));
        }
    }

    [Fact]
    public void InformationProxy_IndexPastTheEndGivesNull()
    {
        using (var game = new TestGame())
        {
            game.ToMainMenu();
            // Language index 2 is past the end of the information list, so GetInformation returns
            // null instead of throwing.
            GlobalVariable.languageType = (LanguageType)2;
            Assert.Null(TestGame.Proxy<InformationProxy>(InformationProxy.PROXY_NAME).GetInformation());
        }
    }
}
