/// <summary>
/// Where the local configs lie under Resources.
/// </summary>
public class FilePath
{
    public const string LocalConfigPath = "Config/";
}

public class LocalConfigName
{
    public const string carBluetoothConfigDataName = "Car_Bluetooth_Config";
    public const string carTransformingConfigDataName = "Car_Transforming_Config";
    public const string carVoiceConfigDataName = "Car_Voice_Config";
}
