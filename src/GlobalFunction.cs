/*
 * Static helpers that wrap PureMVC Facade proxy lookup and notification sending. They also find UI
 * objects in the scene on first use and cache them in GlobalVariable fields. When a lookup finds
 * nothing, the null result is not cached, so the search runs again on the next call.
 */
using UnityEngine;
using PureMVC.Patterns;
using UnityEngine.UI;
public class GlobalFunction 
{
    #region PureMVC.

    //获取Proxy 
    public static Proxy GetProxy(string proxyName)
    {
        // The as cast gives null when the retrieved object is not a Proxy, so callers must check
        // the result.
        return Facade.Instance.RetrieveProxy(proxyName) as Proxy;
    }

    /// <summary>
    /// Typed form, e.g. GetProxy&lt;CarProxy&gt;(CarProxy.PROXY_NAME); the same null rule applies
    /// when the type does not match.
    /// </summary>
    public static T GetProxy<T>(string proxyName)where T : class
    {
        return Facade.Instance.RetrieveProxy(proxyName) as T;
    }
    //发布消息
    public static void SendNotification(string notificationID)
    {
        Facade.Instance.SendNotification(notificationID, null);
    }

    //发布消息
    public static void SendNotification(string notificationID, object notification)
    {
        Facade.Instance.SendNotification(notificationID, notification);
    }

    #endregion



    public static void AttachToUIRoot(Transform trans)
    {
        // If no UIRoot exists, the transform keeps its current parent and the search repeats on
        // the next call.
        if (GlobalVariable.uiRootObj == null) GlobalVariable.uiRootObj = GameObject.Find("UIRoot");

        if (GlobalVariable.uiRootObj != null)
        {
            trans.SetParent(GlobalVariable.uiRootObj.transform);
        }
    }
    public static Camera GetUICamera()
    {
        if (GlobalVariable.uiRootObj == null) GlobalVariable.uiRootObj = GameObject.Find("UIRoot");
        if (GlobalVariable.uiRootObj != null)
        {
            // The camera is read from the UIRoot object itself and cached after the first non-null
            // result.
            if (GlobalVariable.uiCamera == null)
            {
                GlobalVariable.uiCamera = GlobalVariable.uiRootObj.GetComponent<Camera>();
            }
        }
        return GlobalVariable.uiCamera;
    }

    public static Canvas GetCanvas()
    {
        GameObject masterCanvasObj;
        // The object named Canvas is one Main keeps across scene loads, so the cached component
        // normally stays valid.
        if (GlobalVariable.canvas == null)
        {
            masterCanvasObj = GameObject.Find("Canvas");
            if (masterCanvasObj != null)
            {
                GlobalVariable.canvas = masterCanvasObj.GetComponent<Canvas>();
            }
        }
        return GlobalVariable.canvas;
    }

    public static CanvasScaler GetCanvasScaler()
    {
        var canvas = GetCanvas();
        // Relies on GetCanvas, so while no canvas is found the scaler also stays null and is
        // retried later.
        if (GlobalVariable.canvasScaler == null)
        {
            if (canvas != null)
            {
                GlobalVariable.canvasScaler = canvas.gameObject.GetComponent<CanvasScaler>();
            }
        }
        return GlobalVariable.canvasScaler;
    }

    public static void SetGameObjectLayer(GameObject obj,int layer)
    {
        // Passing true includes inactive children, and the root's own Transform is in the array,
        // so the whole hierarchy changes layer.
        Transform[] transArr = obj.GetComponentsInChildren<Transform>(true);
        if (transArr != null)
        {
            int transCount = transArr.Length;
            for (int i = 0; i < transCount; i++)
            {
                transArr[i].gameObject.layer = layer;
            }
        }
    }
}
