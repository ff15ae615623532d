/*
 * Driving tests enter the car panel through TestGame.Entered and feed it script lines (down, up,
 * drag, wait, tilt, click, key, focus, host) through game.Run. They then check the [NativeApp]
 * lines in the returned text, which objects are active, and the CarController's speed, state and
 * flags. Other tests call the car or its parts directly: the exit rules of each state, the turn
 * threshold and clamp in RequestTurning, the speed limits, the seven-flag CarStatus message and
 * the two gates in InstructionManager.
 */
using System;
using System.Collections.Generic;
using GarbeVel.Car;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests
{
    /// <summary>
    /// The car is looked up anew on each use, so once its object is destroyed this gives null,
    /// which the Back test relies on.
    /// </summary>
    static CarController Car { get { return (CarController)UnityEngine.Object.FindObjectOfType(typeof(CarController)); } }

    [Fact]
    public void AccelerateAndBrake_GoThroughTheMovingEventsAndTheCarSlidesToAStop()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            Assert.Contains("[NativeApp] CheckDevice 2", game.Log);
            Assert.True(TestGame.Active("UI_CarController"));
            Assert.False(TestGame.Active("UI_TransformerController"));

            string printed = game.Run("down Button_Accelerate", "wait 2");
            Assert.Contains("[NativeApp] Accelerate_Start", printed);
            Assert.True(TestGame.Active("Image_AccEnable"));
            Assert.False(TestGame.Active("Image_BrakeNormal") || TestGame.Active("Image_BrakeEnable"));
            Assert.NotEqual(0f, GameObject.Find("Image_Point").transform.localEulerAngles.z);
            Assert.Contains("[NativeApp] Accelerate_End", game.Run("up Button_Accelerate"));
            Assert.True(TestGame.Active("Image_AccNormal"));

            printed = game.Run("down Button_Brake", "wait 0.5", "up Button_Brake");
            Assert.Contains("[NativeApp] Brake_Start", printed);
            Assert.Contains("[NativeApp] Brake_End", printed);
            // Six seconds after the brake is released the car has slid to a full stop, so the
            // speed is exactly zero and the state is back to Idle.
            game.Run("wait 6");
            Assert.Equal(0f, Car.CurrentSpeed);
            Assert.Equal(CarState.Idle, Car.CurrentState.State);
        }
    }

    [Fact]
    public void Wheel_TurnsTheCarAndDisablesTheFunctionButtonsWhileTurning()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            // Pressing at 0, 100 and dragging with 100, -100 leaves the wheel at -30 degrees,
            // which localEulerAngles reads back as 330 (checked to two decimals). While the wheel
            // is held, Fire is not interactable.
            string printed = game.Run("down Button_Wheel 0 100", "drag Button_Wheel 100 -100");
            Assert.Contains("[NativeApp] TurnRight", printed);
            Assert.Equal(330f, GameObject.Find("Button_Wheel").transform.localEulerAngles.z, 2);
            Assert.True(TestGame.Active("Image_Wheel"));
            Assert.False(TestGame.Find<Button>("Button_Fire").interactable);

            Assert.Contains("[NativeApp] TurnEnd", game.Run("up Button_Wheel"));
            Assert.True(TestGame.Find<Button>("Button_Fire").interactable);
            Assert.False(TestGame.Active("Image_Wheel"));
        }
    }

    [Fact]
    public void Tilt_TurnsWithTheArrowsAndHidesTheWheel()
    {
        // Entering with Button_Gravity and index 1 gives tilt steering, so the wheel is hidden. A
        // tilt of 0.5 or -0.5 turns the car and a tilt of 0 ends the turn; the arrow names are
        // used as they stand.
        using (var game = TestGame.Entered("Button_Gravity", 1))
        {
            Assert.False(TestGame.Active("Button_Wheel"));
            Assert.Contains("[NativeApp] TurnRight", game.Run("tilt 0.5"));
            Assert.True(TestGame.Active("Image_RightArror") && !TestGame.Active("Image_LeftArror"));
            Assert.Contains("[NativeApp] TurnLeft", game.Run("tilt -0.5"));
            Assert.True(TestGame.Active("Image_LeftArror") && !TestGame.Active("Image_RightArror"));
            Assert.Contains("[NativeApp] TurnEnd", game.Run("tilt 0"));
            Assert.False(TestGame.Active("Image_LeftArror") || TestGame.Active("Image_RightArror"));
        }
    }

    [Fact]
    public void TransformAndReset_SwitchBetweenTheCarAndRobotPanels()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            // A 2.1 s hold is long enough for both TransformingDown and TransformingUp, after
            // which the robot panel replaces the car panel.
            string printed = game.Run("down Button_Transform", "wait 2.1", "up Button_Transform");
            Assert.Contains("[NativeApp] TransformingDown", printed);
            Assert.Contains("[NativeApp] TransformingUp", printed);
            Assert.False(TestGame.Active("UI_CarController"));
            Assert.True(TestGame.Active("UI_TransformerController"));

            // In robot mode the joystick steers, and a 40-unit drag to the right must give a turn
            // speed of 16 to three decimals.
            printed = game.Run("down Joystick_Wheel", "drag Joystick_Wheel 40 0");
            Assert.Contains("[NativeApp] TurnRight", printed);
            Assert.Equal(16f, Car.CurrentTurnSpeed, 3);
            game.Run("up Joystick_Wheel", "down Button_Accelerate", "wait 1");
            Assert.True(TestGame.Find<Slider>("Slider_Speed").value > 0);
            Assert.NotEqual("0KM", TestGame.Find<Text>("Text_Speed").text);
            game.Run("up Button_Accelerate", "wait 3");

            // The reset runs on the press alone: the button is still held when ResetDown, ResetUp
            // and the return to the car panel are checked.
            printed = game.Run("down Button_Reset", "wait 2.1");
            Assert.Contains("[NativeApp] ResetDown", printed);
            Assert.Contains("[NativeApp] ResetUp", printed);
            Assert.True(TestGame.Active("UI_CarController"));
            Assert.False(TestGame.Active("UI_TransformerController"));
        }
    }

    [Fact]
    public void Performance_RunsTheDemoUntilTheNextTouch()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            // One click starts the demo, and within eight seconds it has accelerated, braked,
            // turned left and begun transforming without further input.
            string printed = game.Run("click Button_Performance", "wait 8");
            Assert.Contains("[NativeApp] Accelerate_Start", printed);
            Assert.Contains("[NativeApp] Brake_Start", printed);
            Assert.Contains("[NativeApp] TurnLeft", printed);
            Assert.Contains("[NativeApp] TransformingDown", printed);
            Assert.True(Car.IsPerformancing);

            // A touch on Back ends the demo, and the following three seconds must log no _Start
            // message, so the demo does not resume.
            game.Run("down Button_Back", "up Button_Back");
            Assert.False(Car.IsPerformancing);
            Assert.DoesNotContain("_Start", game.Run("wait 3"));
        }
    }

    [Fact]
    public void Fire_SendsFireDownAndFireUp()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            Assert.Contains("[NativeApp] FireDown", game.Run("down Button_Fire"));
            Assert.Contains("[NativeApp] FireUp", game.Run("up Button_Fire"));
        }
    }

    /// <summary>
    /// Both the Back button and the Escape key must dispose the car. The short wait lets the
    /// destroy take effect at the end of a frame.
    /// </summary>
    [Theory]
    [InlineData("click Button_Back")]
    [InlineData("key Escape")]
    public void Back_DisposesTheCarAndTheMenuReturnsWithItsModel(string line)
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            game.Run(line, "wait 0.1");
            Assert.True(Car == null);
            Assert.False(TestGame.Active("UI_CarController"));
            Assert.True(TestGame.Active("UI_MainMenu"));
            Assert.True(TestGame.Active("Car_Red"));

            // Entering again the way the menu does it (click, device check 0, then 0.6 s) must
            // leave exactly one RoadManager, so the first visit's road is not kept beside a new
            // one.
            game.Run("click Button_Control", "host CheckDevice 0", "wait 0.6");
            Assert.True(TestGame.Active("UI_CarController"));
            Assert.Single(GameObject.Find("RoadManager").GetComponentsInChildren<RoadManager>());
        }
    }

    [Fact]
    public void FocusLoss_ReleasesHeldButtonsAndClearsTurning()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            game.Run("down Button_Wheel 0 100", "drag Button_Wheel 100 -100", "down Button_Accelerate", "wait 0.3");
            // IsPerformancing is set by hand so the focus loss can be seen clearing it along with
            // the wheel and turning flags.
            Car.IsPerformancing = true;

            string printed = game.Run("focus false");
            Assert.Contains("[NativeApp] Accelerate_End", printed);
            Assert.False(Car.IsTurning || Car.IsWheelControlling || Car.IsPerformancing);
            Assert.False(TestGame.Active("Image_Wheel"));
        }
    }

    [Fact]
    public void AddMovingEvent_DropsAnUpBeforeItsDownAndRemovesADownNotFirst()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            var ran = new List<string>();
            GameObject a = new GameObject("A"), b = new GameObject("B");
            // An Up for A with no Down before it runs nothing. With A down, B down and B up
            // queued, one update runs only A's Down, and B's pair never runs afterwards. A later
            // Up for A then runs, so an Up is taken once its own Down has run.
            Car.AddMovingEvent(new CustomMovingEvent(a, ButtonTriggerType.Up, () => ran.Add("a up")));
            Car.UpdateMovingEvent();
            Assert.Empty(ran);

            Car.AddMovingEvent(new CustomMovingEvent(a, ButtonTriggerType.Down, () => ran.Add("a down")));
            Car.AddMovingEvent(new CustomMovingEvent(b, ButtonTriggerType.Down, () => ran.Add("b down")));
            Car.AddMovingEvent(new CustomMovingEvent(b, ButtonTriggerType.Up, () => ran.Add("b up")));
            Car.UpdateMovingEvent();
            Assert.Equal(new[] { "a down" }, ran);

            Car.AddMovingEvent(new CustomMovingEvent(a, ButtonTriggerType.Up, () => ran.Add("a up")));
            Car.UpdateMovingEvent();
            Assert.Equal(new[] { "a down", "a up" }, ran);
        }
    }

    /// <summary>
    /// Each row pairs a state type with the CarState values its CheckExitState must refuse; the
    /// last three rows refuse nothing.
    /// </summary>
    public static IEnumerable<object[]> Refusals()
    {
        yield return new object[] { typeof(StateAccelerate), new[] { CarState.OpenDoor, CarState.Reset, CarState.Transforming, CarState.Performance } };
        yield return new object[] { typeof(StateBrake), new[] { CarState.OpenDoor, CarState.Reset, CarState.Transforming, CarState.Performance } };
        yield return new object[] { typeof(StateOpenDoor), new[] { CarState.Reset, CarState.Transforming, CarState.Performance } };
        yield return new object[] { typeof(StateReset), new[] { CarState.OpenDoor, CarState.Transforming, CarState.Performance } };
        yield return new object[] { typeof(StatePerformance), new[] { CarState.OpenDoor, CarState.Reset, CarState.Transforming } };
        yield return new object[] { typeof(StateFire), new[] { CarState.OpenDoor, CarState.Reset, CarState.Transforming, CarState.Performance } };
        yield return new object[] { typeof(StateTransforming), new CarState[0] };
        yield return new object[] { typeof(StateIdle), new CarState[0] };
        yield return new object[] { typeof(StateSlide), new CarState[0] };
    }

    [Theory]
    [MemberData(nameof(Refusals))]
    public void CheckExitState_RefusesOnlyItsListedStates(Type stateType, CarState[] refused)
    {
        // The single constructor argument is given as null, so these exit checks must work without
        // a car.
        var state = (StateBase)Activator.CreateInstance(stateType, new object[] { null });
        // Every enum value is tried, and the expected answer is true exactly when the value is
        // missing from the refused list.
        foreach (CarState next in Enum.GetValues(typeof(CarState)))
            Assert.Equal(Array.IndexOf(refused, next) < 0, state.CheckExitState(next));
    }

    [Fact]
    public void RequestTurning_ChangesTurnOnlyPastTheFlagAndClampsToTheMaximum()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            // Traced through the calls: 3 stays under the threshold and logs nothing, and 10
            // passes it and starts TurnRight. 100 logs no new message but is clamped to a turn
            // speed of 40. -90 with the second argument true turns left, clamped to -40. 5 falls
            // back under the threshold and ends the turn.
            Assert.DoesNotContain("Turn", game.Run2(() => Car.RequestTurning(3, false)));
            Assert.Contains("[NativeApp] TurnRight", game.Run2(() => Car.RequestTurning(10, false)));
            Assert.DoesNotContain("Turn", game.Run2(() => Car.RequestTurning(100, false)));
            Assert.Equal(40f, Car.CurrentTurnSpeed);
            Assert.Contains("[NativeApp] TurnLeft", game.Run2(() => Car.RequestTurning(-90, true)));
            Assert.Equal(-40f, Car.CurrentTurnSpeed);
            Assert.Contains("[NativeApp] TurnEnd", game.Run2(() => Car.RequestTurning(5, false)));
        }
    }

    [Fact]
    public void AccelerateAndBrake_StopAtTheSpeedLimits()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            // Starting exactly at Speed_Max, one accelerate step must not go past it; starting at
            // Speed_Min, one brake step must not go below it.
            Car.CurrentSpeed = Car.Speed_Max;
            new StateAccelerate(Car).OnStayState();
            Assert.Equal(Car.Speed_Max, Car.CurrentSpeed);

            Car.CurrentSpeed = Car.Speed_Min;
            new StateBrake(Car).OnStayState();
            Assert.Equal(Car.Speed_Min, Car.CurrentSpeed);
        }
    }

    [Fact]
    public void SetButtonEnable_TakesSevenFlagsAndIgnoresAnyOtherLength()
    {
        using (var game = TestGame.Entered("Button_Control", 0))
        {
            // A three-flag array is ignored, so the accelerate image stays normal and Fire stays
            // usable. Seven all-false flags switch accelerate and brake to their disabled images
            // and make Fire and Performance not interactable.
            GlobalFunction.SendNotification(Notification.CarStatus, new bool[3]);
            Assert.True(TestGame.Active("Image_AccNormal"));
            Assert.True(TestGame.Find<Button>("Button_Fire").interactable);

            GlobalFunction.SendNotification(Notification.CarStatus, new bool[7]);
            Assert.True(TestGame.Active("Image_AccDisable") && !TestGame.Active("Image_AccNormal"));
            Assert.True(TestGame.Active("Image_BrakeDisable"));
            Assert.False(TestGame.Find<Button>("Button_Fire").interactable);
            Assert.False(TestGame.Find<Button>("Button_Performance").interactable);
        }
    }

    /// <summary>
    /// Records the game time of each Start, so the test sees when the manager let an instruction
    /// begin.
    /// </summary>
    class Counting : InstructionBase<object>
    {
        public List<float> starts;
        public Counting(List<float> starts) : base(new object()) { this.starts = starts; }
        public override void Start() { starts.Add(Time.time); }
    }

    class Manager : InstructionManager<object>
    {
        /// <summary>
        /// Sets the protected interval that the manager waits between starts.
        /// </summary>
        public Manager(float interval) : base(new object()) { m_IntervalTime = interval; }
    }

    [Fact]
    public void InstructionManager_StartsOnlyPastTheDurationAndIntervalGates()
    {
        using (new TestGame(start: false))
        {
            var byDuration = new List<float>();
            var byInterval = new List<float>();
            var durationGated = new Manager(0.5f);
            var intervalGated = new Manager(1.5f);
            for (int i = 0; i < 3; i++)
            {
                durationGated.AddInstruction(new Counting(byDuration));
                intervalGated.AddInstruction(new Counting(byInterval));
            }
            // Each pass updates both managers and then advances Time.s_Frame. The 1f / 60 term
            // below matches one frame at 60 frames per second, so 330 passes cover 5.5 s.
            for (int frame = 0; frame < 330; frame++) { durationGated.Update(); intervalGated.Update(); Time.s_Frame++; }

            // With a 0.5 s interval the starts still land on whole seconds, so something longer
            // than the interval spaces them. With 1.5 s the first start waits 1.5 s, and the
            // second follows one frame plus 1.5 s later, at about 3.017 s.
            Assert.Equal(new[] { 1f, 2f, 3f }, byDuration.ToArray());
            Assert.Equal(3, byInterval.Count);
            Assert.Equal(1.5f, byInterval[0], 3);
            Assert.Equal(1.5f + 1f / 60 + 1.5f, byInterval[1], 3);
        }
    }
}
