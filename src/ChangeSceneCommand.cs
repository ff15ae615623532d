using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// A SimpleCommand subclass, which changes the scene.
/// </summary>
/// <remarks>
/// <p>In PureMVC, <c>ICommand</c>s encapsulate small discrete portions of
/// application functionality. They are used by registering them with
/// the <c>Controller</c> as handlers, mapped to <c>INotification</c> names.
/// When the <c>Controller</c> is notified of the  occurrence of a mapped
/// <c>INotification</c> in the system, it instantiates an instance of the 
/// <c>ICommand</c> and invokes its <c>execute</c> method, passing along the
/// given <c>INotification</c></p>
/// </remarks>
internal class ChangeSceneCommand : SimpleCommand
{
    /// <summary>
    /// The table is static and built on the first call. CHANGE_SCENE is the only key and maps to 0.
    /// </summary>
    static Dictionary<string, int> hashTable;
    
    /// <summary>
    /// Execute the command.
    /// </summary>
    /// <remarks>
    /// <p>Invoke the <c>ChangeScene</c> method of the SceneProxy.</p>
    /// </remarks>
    public override void Execute(INotification notification)
    {
        // A proxy registered under another name, or of another type, yields null here, and
        // ChangeScene then throws.
        SceneProxy sceneProxy = Facade.RetrieveProxy(SceneProxy.PROXY_NAME) as SceneProxy;
        string name = notification.Name;
        // A null name returns early, so it never reaches the table lookup.
        if (name == null)
        {
            return;
        }
            
        if(hashTable==null)
        {
            hashTable = new Dictionary<string, int>(1);
            hashTable.Add(ApplicationFacade.CHANGE_SCENE, 0);
        }
            
        int caseIndex;
        // Any name other than CHANGE_SCENE is ignored.
        if (hashTable.TryGetValue(name, out caseIndex))
        {
            switch (caseIndex)
            {
                case 0:
                    // SceneProxy receives the whole notification, including its body and type.
                    sceneProxy.ChangeScene(notification);
                    break;
            }
        }
    }
        
}
