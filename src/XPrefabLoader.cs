/*
 * Loads a prefab from Resources by path, clones it, and reports through optional callbacks:
 * OnLoaded receives the clone, renamed to the asset path, and OnLoadFailed receives the path when
 * loading or cloning returns null.
 */
using UnityEngine;
using System;

public class XPrefabLoader
{

    public static void LoadPrefab(string assetName, Action<GameObject> OnLoaded, Action<string> OnLoadFailed)
    {

        // A null or empty name only logs an error, and neither callback runs.
        if (string.IsNullOrEmpty(assetName))
        {
            Debug.LogError("Error : Load Prefab has null assetName.");
            return;
        }

        // Load form Resources.
        GameObject local = Resources.Load<GameObject>(assetName);
        if (local != null)
        {
            local = UnityEngine.Object.Instantiate(local);
            if (local != null)
            {
                // Naming the clone after the asset path replaces the name Instantiate gave it.
                local.name = assetName;
                if (OnLoaded != null)
                    OnLoaded(local);
            }
            else
            {
                if (OnLoadFailed != null)
                    OnLoadFailed(assetName);
            }

        }
        else
        {
            if (OnLoadFailed != null)
                OnLoadFailed(assetName);
        }
    }
}
