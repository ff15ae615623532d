using NativeApp;

/// <summary>
/// The bridge to the native app that owns Bluetooth: commands go out by name with their
/// parameters, and the app's messages come back as notifications named after their command.
/// </summary>
public class APIUtility
{
    public static void SendCommand(APICommand command, object[] parameters = null)
    {
        NativeHost.Call(command.ToString(), parameters);
    }

    public static int SendCommand_Int(APICommand command, object[] parameters)
    {
        return NativeHost.CallInt(command.ToString(), parameters);
    }

    /// <summary>
    /// A message from the native app: MuteAudio goes to the AudioManager, every other command is
    /// sent as the notification of its name, with "true"/"false" as a bool, a number as an int and
    /// any other text (and always the version and Bluetooth texts) as a string.
    /// </summary>
    public static void ReceiveCommand(APICommand command, string value)
    {
        bool flag;
        int number;
        bool isFlag = bool.TryParse(value, out flag);
        bool isNumber = int.TryParse(value, out number);
        object body = value;
        if (command != APICommand.RequestVersion && command != APICommand.Bluetooth)
        {
            if (isFlag)
                body = flag;
            else if (isNumber)
                body = number;
        }

        if (command == APICommand.MuteAudio)
        {
            AudioManager.Instance.MuteAudio(number);
            return;
        }
        GlobalFunction.SendNotification(command.ToString(), body);
    }
}
