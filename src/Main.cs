/*
 * Entry MonoBehaviour that caps the frame rate and keeps key scene objects alive across scene
 * loads. It sets the build's car type, starts the PureMVC facade and sends Startup. Each frame it
 * drives UIFrontManager and ActionManager, and it releases touches when focus changes.
 */
using UnityEngine;
using PureMVC.Patterns;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Main : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
    void Start()
    {
        //场景不会被销毁
        DontDestroyOnLoad(gameObject);
        // These names must match objects in the starting scene for them to be kept across loads.
        DontDestroyOnLoad(GameObject.Find("Canvas"));
        DontDestroyOnLoad(GameObject.Find("LoadingUI"));
        DontDestroyOnLoad(GameObject.Find("AudioManager"));
        DontDestroyOnLoad(GameObject.Find("MyEventSystem"));

        // Set before startup because CarProxy.LoadConfig chooses its config file from this value.
        GlobalVariable.versionType = CarType.Bluetooth;

        ApplicationFacade.GetInstance().Startup();

        //启动游戏
        Facade.Instance.SendNotification(NotificationType.Startup);
    }

    void Update()
    {
        Singleton<UIFrontManager>.Instance.Update();

        ActionManager.Update();
    }

    private void OnApplicationFocus(bool bFocused)
    {
        // On focus loss, each current touch is raycast against the UI and the first hit gets a
        // pointer-up, so held controls do not stay pressed.
        if (!bFocused)
        {
            Touch[] touches = Input.touches;
            for (int i = 0; i < touches.Length; i++)
            {
                Touch touch = touches[i];
                PointerEventData data = new PointerEventData(EventSystem.current);

                data.pointerId = touch.fingerId;
                data.position = touch.position;
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(data, results);

                if (results.Count > 0)
                {
                    RaycastResult result = results[0];
                    EventTriggerListener.InvokePointerUpEvent(result.gameObject,data);
                }
            }
        }

		// Sent on both gain and loss of focus, with the flag as the notification body.
		GlobalFunction.SendNotification (NotificationType.ApplicationFous, bFocused);
    }

}
