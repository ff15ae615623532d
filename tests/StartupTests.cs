/*
 * Checks start-up and two base classes: the splash followed by the main menu, a start that stops
 * when config loading fails, BaseMediator handler removal, and UIMediator retrying after a failed
 * panel load. Tests built with start: false skip the first scene and call
 * ApplicationFacade.Startup themselves, so they can capture notifications or register mediators
 * before anything is sent.
 */
using PureMVC.Patterns;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartupTests
{
    [Fact]
    public void StartProgram_ShowsTheSplashThenTheMainMenuWithVersionAndModel()
    {
        using (var game = new TestGame())
        {
            // show prints the scene, including the splash image's texture name.
            string splash = game.Run("wait 1", "show");
            Assert.Contains("RawImage_Splash texture=Splash_Logo", splash);

            // ToMainMenu answers the version and Bluetooth requests, and those answers appear in
            // Text_Version and Text_BluetoothDevice.
            game.ToMainMenu();

            Assert.Contains("[NativeApp] InitializeSuccees", game.Log);
            Assert.Contains("[NativeApp] RequestVersion", game.Log);
            Assert.Contains("[NativeApp] OpenMainMenuPanel", game.Log);
            Assert.Null(GameObject.Find("UI_SplashScreen"));
            Assert.Equal("1.0.3", TestGame.Find<Text>("Text_Version").text);
            Assert.Equal("Connected", TestGame.Find<Text>("Text_BluetoothDevice").text);
            Assert.NotNull(GameObject.Find("CarSelection"));
            Assert.NotNull(GameObject.Find("Car_Red"));
            Assert.Null(GameObject.Find("Image_TouchObstruct"));
        }
    }

    [Fact]
    public void ConfigThatFailsToLoad_StopsTheStart()
    {
        using (var game = new TestGame(start: false))
        {
            ApplicationFacade.GetInstance().Startup();
            var appStart = TestGame.Capture(ApplicationFacade.APP_START);
            // With versionType set to Voice, Startup never reaches APP_START and InitializeSuccees
            // is never printed.
            GlobalVariable.versionType = CarType.Voice;

            Facade.Instance.SendNotification(NotificationType.Startup);

            Assert.Empty(appStart);
            Assert.DoesNotContain("InitializeSuccees", game.Log);
        }
    }

    /// <summary>
    /// Opens a panel named UI_Missing, whose load fails.
    /// </summary>
    class MissingPanelMediator : UIMediator
    {
        public MissingPanelMediator() : base("MissingPanelMediator", "UI_Missing") { }
        public void Open() { OpenPanel(null); }
    }

    /// <summary>
    /// Counts Ping notifications through a single handler.
    /// </summary>
    class PingMediator : BaseMediator
    {
        public int Count;
        public PingMediator() { RegNotificationAndHandler("Ping", Ping); }
        void Ping(PureMVC.Interfaces.INotification notification) { Count++; }
        public void Drop() { UnRegNotificationAndHandler("Ping", Ping); }
    }

    [Fact]
    public void BaseMediator_IgnoresANameWhoseLastHandlerWasRemoved()
    {
        using (var game = new TestGame(start: false))
        {
            ApplicationFacade.GetInstance().Startup();
            var mediator = new PingMediator();
            Facade.Instance.RegisterMediator(mediator);
            GlobalFunction.SendNotification("Ping");
            // Removing the name's last handler makes the second Ping a no-op, so Count stays 1.
            mediator.Drop();
            GlobalFunction.SendNotification("Ping");
            Assert.Equal(1, mediator.Count);
        }
    }

    [Fact]
    public void OpenPanel_AfterAFailedLoad_LoadsAgain()
    {
        using (var game = new TestGame(start: false))
        {
            ApplicationFacade.GetInstance().Startup();
            var mediator = new MissingPanelMediator();

            mediator.Open();
            mediator.Open();

            // Each Open tries the load again and logs a failure, and a failed load is not left
            // marked as still loading.
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(game.Log, "UI_Missing could not be loaded").Count);
            Assert.DoesNotContain("is still loading", game.Log);
        }
    }
}
