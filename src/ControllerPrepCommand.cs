using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// A SimpleCommand subclass that maps other Commands to Notifications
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
public class ControllerPrepCommand : SimpleCommand
{

    /// <summary>
    /// Execute the ControllerPrepCommand terms!
    /// </summary>
    /// <remarks>
    /// <p>This <c>SimpleCommand</c> is only invoked once, by
    /// <c>ApplicationFacade</c> when the Core is first initialized. 
    /// It registers all <c>SimpleCommand</c>s used during 
    /// this run of the application.</p>
    /// </remarks>
    public override void Execute(INotification notification)
    {

        // A notification name can map to only one command type here; registering the same name
        // again replaces this command. Sending LOAD_GAME before this line runs reaches no command.
        Facade.RegisterCommand(ApplicationFacade.LOAD_GAME, typeof(LoadGameCommand));
        // ChangeSceneCommand gets the whole notification, so the body and type that the sender
        // attaches go on to SceneProxy.ChangeScene unchanged.
        Facade.RegisterCommand(ApplicationFacade.CHANGE_SCENE, typeof(ChangeSceneCommand));
    }

}
