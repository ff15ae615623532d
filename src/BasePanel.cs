/*
 * Base behaviour for UI panels that shows and hides its GameObject, optionally destroying it on
 * hide. It fills every Localization child, inactive ones included, from matching entries of a
 * LocalizationUIData. On destruction it sends a notification under the dispose ID set beforehand,
 * if any.
 */
using UnityEngine;

public class BasePanel : MonoBehaviour
{
    string m_disposeId;
    public void SetDisposeID(string disposeId) { m_disposeId = disposeId; }


    public virtual void Initialize()
    {

    }

    public virtual void LocalizationPanel(LocalizationUIData uiData)
    {
        Localization[] localizations = gameObject.GetComponentsInChildren<Localization>(true);
        if (localizations == null)
            return;

        int localizationLength = localizations.Length;
        for (int i = 0; i < localizationLength; ++i)
        {
            Localization local = localizations[i];
            LocalizationComponentData theData = null;

            if (uiData != null)
            {
                int dataLength = uiData.array_LocalizationComponentData.Length;
                for (int j = 0; j < dataLength; ++j)
                {
                    var data = uiData.array_LocalizationComponentData[j];
                    // If several entries share a child's name, the last one wins, since the loop
                    // does not stop on a match.
                    if (data.name == local.gameObject.name)
                        theData = data;
                }
            }

            // Refresh is called for every child, with null when uiData is null or no entry
            // matches.
            local.Refresh(theData);
        }

        return;
    }

    public virtual void Show()
    {
        if (gameObject != null)
            gameObject.SetActive(true);
    }

    public virtual void Hide(bool bDistory)
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);

            if (bDistory)
                Dispose();
        }
    }

    public void Dispose()
    {
        GameObject.Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Fires whatever destroyed the object, not only Dispose.
        if (!string.IsNullOrEmpty(m_disposeId))
            GlobalFunction.SendNotification(m_disposeId, null);
    }
}
