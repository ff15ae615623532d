/// <summary>
/// Serializable holder for an array of information strings, with no logic.
/// </summary>
[System.Serializable]
public class InformationConfig
{
    public string[] array_Information;//信息
}
