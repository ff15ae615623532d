using UnityEngine;

/// <summary>
/// Looks up the program's own messages by id in Resources/Config/LocalizationManager.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    [System.Serializable]
    public class LocalizationString
    {
        public int id;
        public string text;
    }

    [System.Serializable]
    public class LocalizationTable
    {
        public LocalizationString[] array_String;
    }

    LocalizationTable m_Table;

    /// <summary>
    /// Returns the text of the id, or the id itself when the table lacks it.
    /// </summary>
    public string GetLocalizationStr(int id)
    {
        if (m_Table == null)
        {
            TextAsset text = Resources.Load<TextAsset>("Config/LocalizationManager");
            m_Table = text != null ? SerializeUtility.Deserialize<LocalizationTable>(text.text) : new LocalizationTable();
        }
        if (m_Table.array_String != null)
        {
            foreach (var item in m_Table.array_String)
            {
                if (item.id == id)
                    return item.text;
            }
        }
        return id.ToString();
    }
}
