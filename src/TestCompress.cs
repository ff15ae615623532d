/*
 * On key release, Q compresses Resources/Unlit.bytes under Application.dataPath into Unlit.lz4,
 * and E decompresses it back to Unlit.bytes.
 */
using UnityEngine;
using DG.Tweening;

public class TestCompress: MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Q))
        {
            CompressUtility.CompressFile(Application.dataPath + "/Resources/Unlit.bytes", Application.dataPath + "/Resources/Unlit.lz4");
        }
        if (Input.GetKeyUp(KeyCode.E))
        {
            CompressUtility.DecompressFile(Application.dataPath + "/Resources/Unlit.lz4", Application.dataPath + "/Resources/Unlit.bytes");
        }
    }
}
