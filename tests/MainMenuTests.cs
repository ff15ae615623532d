/*
 * Main menu tests start from TestGame.MainMenu and drive it with script lines and direct calls.
 * They check which objects GameObject.Find still sees, the text shown, the [NativeApp] and [Game]
 * output, and the state of the red car's Transformer. They cover model switching and rotation,
 * native calls, quitting, localization through the proxy and the Localization component, the user
 * guide message, muting, tapping the model's body parts and the menu's start-up timing.
 */
using System;
using GarbeVel.Transformers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void CarButtons_SwitchTheShownModel()
    {
        using (var game = TestGame.MainMenu())
        {
            game.Run("click Button_Right");
            // GameObject.Find sees only active objects, so a null here means the other model is
            // hidden or gone.
            Assert.NotNull(GameObject.Find("Car_Blue"));
            Assert.Null(GameObject.Find("Car_Red"));

            game.Run("click Button_Left");
            Assert.NotNull(GameObject.Find("Car_Red"));
            Assert.Null(GameObject.Find("Car_Blue"));
        }
    }

    [Fact]
    public void ChangeCar_WrapsAroundBothWays()
    {
        using (var game = TestGame.MainMenu())
        {
            var cars = TestGame.Proxy<CarProxy>(CarProxy.PROXY_NAME);
            // From index 0, -1 wraps to 1 and +1 from there wraps to 0, so there are two cars. +3
            // from 0 then lands on 1, the blue car.
            Assert.Equal(1, cars.ChangeCar(-1));
            Assert.Equal(0, cars.ChangeCar(1));
            Assert.Equal(1, cars.ChangeCar(3));
            Assert.Equal("Car_Blue", cars.GetSelectedCarData().resCar);
        }
    }

    [Fact]
    public void DragOnTheTouchArea_TurnsTheModelAgainstTheFinger()
    {
        using (var game = TestGame.MainMenu())
        {
            game.Run("drag Image_Touch 30 0");
            // A 30-unit drag to the right turns the model by -30 degrees about y, which reads back
            // as 330.
            Assert.Equal(330f, GameObject.Find("ObjectRoot").transform.localEulerAngles.y, 3);
        }
    }

    [Fact]
    public void SettingShareAndBluetoothState_ReachTheNativeApp()
    {
        using (var game = TestGame.MainMenu())
        {
            // The host's Bluetooth Disconnected message is shown word for word as the device text.
            string printed = game.Run("click Button_Setting", "click Button_Share", "host Bluetooth Disconnected");
            Assert.Contains("[NativeApp] Bluetooth", printed);
            Assert.Contains("[NativeApp] Share", printed);
            Assert.Equal("Disconnected", TestGame.Find<Text>("Text_BluetoothDevice").text);
        }
    }

    [Theory]
    [InlineData("click Button_Back")]
    [InlineData("key Escape")]
    public void BackAndEscape_QuitTheGame(string line)
    {
        using (var game = TestGame.MainMenu())
        {
            Assert.Contains("[Game] quit", game.Run(line));
            // After quitting, the host's Run returns false for any further script.
            Assert.False(game.Host.Run("wait 1"));
        }
    }

    [Fact]
    public void ChangeLanguage_RelocalizesTheOpenMenuAndTheInformation()
    {
        using (var game = TestGame.MainMenu())
        {
            // Language 1 switches the menu that is already open, and the information text, to
            // Chinese; language 0 switches the label back to English.
            game.Run("host ChangeLanguage 1");
            Assert.Equal("触控", TestGame.Find<Text>("Text_Control").text);
            Assert.StartsWith("用方向盘", TestGame.Proxy<InformationProxy>(InformationProxy.PROXY_NAME).GetInformation());

            game.Run("host ChangeLanguage 0");
            Assert.Equal("Touch", TestGame.Find<Text>("Text_Control").text);
        }
    }

    [Fact]
    public void Localization_RefreshTakesTheConfigTextOrElseItsOwnPerLanguageText()
    {
        using (new TestGame(start: false))
        {
            var go = new GameObject("Label", typeof(Text));
            var local = go.AddComponent<Localization>();
            // With no config data, Chinese picks the second entry of array_Text. Config data then
            // wins over the array. Once the array has no entry for Chinese, a null refresh leaves
            // the text as it was.
            local.array_Text = new[] { "Hello", "你好" };
            GlobalVariable.languageType = LanguageType.Chinese;

            local.Refresh(null);
            Assert.Equal("你好", go.GetComponent<Text>().text);

            local.Refresh(new LocalizationComponentData { name = "Label", text = "From config" });
            Assert.Equal("From config", go.GetComponent<Text>().text);

            local.array_Text = new[] { "Hello" };
            local.Refresh(null);
            Assert.Equal("From config", go.GetComponent<Text>().text);
        }
    }

    [Fact]
    public void LocalizationProxy_MissingLanguageOrPanelGivesNull()
    {
        using (var game = TestGame.MainMenu())
        {
            var proxy = TestGame.Proxy<LocalizationProxy>(LocalizationProxy.PROXY_NAME);
            // An undefined language value gives null from each lookup. Once it is made the current
            // language, the panel lookup that worked before gives null too, so that lookup goes
            // through the current language.
            Assert.Null(proxy.GetLocalizationData((LanguageType)7));
            Assert.Null(proxy.GetLocalizationUIData("UI_Nowhere"));
            Assert.Null(proxy.GetLocalizationComponentData("UI_MainMenu", "Text_Nowhere"));
            Assert.Equal("Tilt", proxy.GetLocalizationComponentData("UI_MainMenu", "Text_Gravity").text);
            GlobalVariable.languageType = (LanguageType)7;
            Assert.Null(proxy.GetLocalizationUIData("UI_MainMenu"));
        }
    }

    [Fact]
    public void EnableUserGuide_ShowsTheGuideMessageOnceEvenWhileTheMenuIsHidden()
    {
        using (var game = TestGame.MainMenu())
        {
            // The guide message is shown once. Hiding it and sending EnableUserGuide again leaves
            // it hidden, and the next Common_OpenPanel brings it back. After a second hide,
            // opening the panel no longer shows it.
            game.Run("host EnableUserGuide true");
            Assert.Equal("The UI_MainMenu and control types depend on Bluetooth release.", TestGame.Find<Text>("Text_Message").text);

            GlobalFunction.SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
            Assert.False(TestGame.Active("UI_MessageList_OTHER"));
            game.Run("host EnableUserGuide true");
            Assert.False(TestGame.Active("UI_MessageList_OTHER"));
            GlobalFunction.SendNotification(NotificationName.Common_OpenPanel);
            Assert.True(TestGame.Active("UI_MessageList_OTHER"));
            GlobalFunction.SendNotification(NotificationName.SHOW_MESSAGE_TIP, false);
            GlobalFunction.SendNotification(NotificationName.Common_OpenPanel);
            Assert.False(TestGame.Active("UI_MessageList_OTHER"));
        }
    }

    [Fact]
    public void MuteAudio_MutesAndUnmutesEverySource()
    {
        using (var game = TestGame.MainMenu())
        {
            // The sound effect has to be registered before CreateSound can give a positive id.
            // Muting must then reach the music, the microphone and that new source.
            TestGame.AddSoundEffect("Horn");
            int id = AudioManager.Instance.CreateSound("Horn", true);
            Assert.True(id > 0);
            var sources = new[] { "BGM", "Microphone", "Horn" };

            game.Run("host MuteAudio 1");
            foreach (var name in sources) Assert.True(TestGame.Find<AudioSource>(name).mute, name);

            game.Run("host MuteAudio 0");
            foreach (var name in sources) Assert.False(TestGame.Find<AudioSource>(name).mute, name);
        }
        // Before the scene's AudioManager starts, the one made on demand has no sources.
        using (var game = new TestGame(start: false))
        {
            Assert.DoesNotContain("[Script]", game.Run("host MuteAudio 1"));
        }
    }

    [Fact]
    public void TappingTheCar_TransformsTheModelAndTheRobotPartsChangeState()
    {
        using (var game = TestGame.MainMenu())
        {
            var transformer = GameObject.Find("Car_Red").GetComponent<Transformer>();
            // A tap on the car's front collider starts the transform, and 1.1 s lets it finish:
            // the car model is gone and the robot model and its collider exist. Tapping the robot
            // turns it back into a car.
            game.Run("tap CarForward", "wait 1.1");
            Assert.Null(GameObject.Find("Model_Car"));
            Assert.NotNull(GameObject.Find("Model_Transformer"));
            Assert.NotNull(GameObject.Find("Collider_Transformer"));

            game.Run("tap Transformer", "wait 1.1");
            Assert.NotNull(GameObject.Find("Model_Car"));
            Assert.NotNull(GameObject.Find("CarForward"));
            Assert.Null(GameObject.Find("Collider_Transformer"));
        }
    }

    /// <summary>
    /// Reflection reaches the private m_State field, so this helper depends on that field's name.
    /// </summary>
    static TransformerState StateOf(Transformer t)
    {
        var state = typeof(Transformer).GetField("m_State", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(t);
        return ((StateBase)state).State;
    }

    [Fact]
    public void HitCollider_FollowUpMovesWrongStatesAndUnknownParts()
    {
        using (var game = TestGame.MainMenu())
        {
            var transformer = GameObject.Find("Car_Red").GetComponent<Transformer>();
            // Hitting a robot part while still a car changes nothing, and a second CarForward hit
            // during the transform does not cancel it.
            transformer.HitCollider("ButtRight");
            Assert.Equal(TransformerState.Car_Idle, StateOf(transformer));

            transformer.HitCollider("CarForward");
            transformer.HitCollider("CarForward");
            Assert.Equal(TransformerState.Car_Transforming, StateOf(transformer));
            game.Run("wait 1.1");
            Assert.Equal(TransformerState.Transformer_Idle, StateOf(transformer));

            // On the robot, HandRight goes to Transformer_Waist and a second hit goes to
            // Transformer_KneelDown. An unknown part name is logged, and the state then reads
            // Transformer_Idle.
            transformer.HitCollider("HandRight");
            Assert.Equal(TransformerState.Transformer_Waist, StateOf(transformer));
            transformer.HitCollider("HandRight");
            Assert.Equal(TransformerState.Transformer_KneelDown, StateOf(transformer));
            game.Run("wait 0.1");

            transformer.HitCollider("Elbow");
            Assert.Contains("DON'T HAVE \"Elbow\" BODY PART.", game.Log);
            Assert.Equal(TransformerState.Transformer_Idle, StateOf(transformer));
        }
    }

    [Fact]
    public void LongPressOnTheModel_IsNotATap()
    {
        using (var game = TestGame.MainMenu())
        {
            // The raycast target and mouse flags are set by hand so the button is held across 13
            // frames before release, and the model must stay a car.
            Physics.s_Target = GameObject.Find("CarForward").GetComponent<Collider>();
            Input.s_MouseDown[0] = true;
            game.Host.Frames(1);
            game.Host.Frames(12);
            Input.s_MouseUp[0] = true;
            game.Host.Frames(1);
            Assert.NotNull(GameObject.Find("Model_Car"));
            Assert.Equal(TransformerState.Car_Idle, StateOf(GameObject.Find("Car_Red").GetComponent<Transformer>()));
        }
    }

    [Fact]
    public void MainMenuStart_HidesTheObstructAfterHalfASecondAndTheInformationAndLanguage()
    {
        using (var game = new TestGame())
        {
            // The touch obstruct is still there at 3.1 s and gone by 3.6 s. The information button
            // and the language dropdown are not found, so they are hidden or removed.
            game.Run("wait 3.1");
            Assert.NotNull(GameObject.Find("Image_TouchObstruct"));
            game.Run("wait 0.5");
            Assert.Null(GameObject.Find("Image_TouchObstruct"));
            Assert.Null(GameObject.Find("Button_Information"));
            Assert.Null(GameObject.Find("Dropdown_Language"));
        }
    }
}
