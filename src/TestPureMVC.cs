/*
 * Start, which Unity runs before the first Update, starts the facade; then each frame sends
 * main_form 100,000 times.
 */
using UnityEngine;
using DG.Tweening;

public class TestPureMVC: MonoBehaviour {
    private void Start() {
        ApplicationFacade.GetInstance().Startup();
    }

    private void Update()
    {
        for(int i = 0; i < 100000; ++i)
        {
            GlobalFunction.SendNotification(FormPath.main_form.ToString());
        }
    }
}
