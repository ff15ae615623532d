/*
 * Logs every public static property of Unity's SystemInfo, as name and value, once at start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Reflection;

public class TestSystemInfo : MonoBehaviour {
	// Use this for initialization
	void Start () {
        PropertyInfo[] arrPropInfo = typeof(SystemInfo).GetProperties(BindingFlags.Static | BindingFlags.Public);
        for (int indI = 0; indI < arrPropInfo.Length; ++indI)
        {
            PropertyInfo propInfo = arrPropInfo[indI];
            // A null target and null index arguments suit reading a static, non-indexed property.
            Debug.Log(string.Format("{0} - {1}", propInfo.Name, propInfo.GetValue(null, null)));
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
