using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// A SimpleCommand subclass that uses the Facade's <c>registerMediator</c> methods
/// to register the main <c>ApplicationFacade</c> Mediators with the MVC triad.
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
public class ViewPrepCommand : SimpleCommand
{
    /// <summary>
    /// Execute the ViewPrepCommand.
    /// </summary>
    /// <remarks>
    /// <p>This <c>SimpleCommand</c> is only invoked once, by
    /// <c>ApplicationFacade</c> when the Core is first initialized. 
    /// It registers all the Mediators of the main Application.</p>
    /// 
    /// </remarks>
    public override void Execute(INotification notification)
    {
        // Each mediator is registered after all proxies, so one that retrieves a proxy when it
        // registers finds it. These mediators are registered before ControllerPrepCommand maps
        // LOAD_GAME and CHANGE_SCENE to their commands.
        Facade.RegisterMediator(new SceneMediator());
        Facade.RegisterMediator(new LocalizationMediator());
        // Mediators are keyed by name, so registering a second mediator with the same name
        // replaces the earlier one.
        Facade.RegisterMediator(new UI_SplashScreenMediator());
        Facade.RegisterMediator(new UI_MainMenuMediator());       
        Facade.RegisterMediator(new UI_CarControllerMediator());
        Facade.RegisterMediator(new UI_PatternMediator());       
        Facade.RegisterMediator(new UI_VoiceMediator());       
        Facade.RegisterMediator(new UI_TransformerControllerMediator());
        Facade.RegisterMediator(new UI_InformationMediator());        
        Facade.RegisterMediator(new UI_UserGuideMediator());       
        Facade.RegisterMediator(new UI_MessageListMediator());

    }
}
