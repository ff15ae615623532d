/*
 * Defines the command codes as numeric bands, each opened by an explicit value with later members
 * counting up by one: driving from 1, buttons from 1000, patterns from 2000, voice from 3000,
 * device and app actions from 10000.
 */
using UnityEngine;
using UnityEngine.UI;

#region APICommand
public enum APICommand
{
    None = 0,
    Accelerate_Start, Accelerate_End, Brake_Start, Brake_End, TurnLeft, TurnRight, TurnEnd,
    TurnMaxStart, TurnMaxEnd, Stop,

    OpenDoorDown = 1000, OpenDoorUp, ResetDown, ResetUp, TransformingDown, TransformingUp, PerformanceDown, PerformanceUp,
    FireDown, FireUp,

    Pattern_Confirm = 2000, Pattern_Finish, Forward, Backward, ForwardLeft, ForwardRight, Rectangle, Flower, Zero, Six, Eight,
    /// <summary>
    /// CloseDoor works out to 2014, and the pattern band then ends at the explicit values 2998 and
    /// 2999.
    /// </summary>
    Transforming, Reset, OpenDoor, CloseDoor, Pattern_Pause = 2998, Pattern_Full = 2999,

    VoiceControl_Start = 3000, VoiceControl_End, VoiceControl_ShowResult, VoiceControl_Finish,

    CheckDevice = 10000, RequestVersion, Share, Bluetooth, GetCarState, NoFingerTouched,
    OpenMainMenuPanel, ChangeLanguage, InitializeSuccees, EnableUserGuide, SetVersionType, MuteAudio,
}
#endregion
