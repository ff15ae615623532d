using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// A SimpleCommand subclass that uses the Facade's <c>registerProxy</c> methods
/// to register the main <c>ApplicationFacade</c> Proxies with the MVC triad.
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
internal class ModelPrepCommand : SimpleCommand
{

    /// <summary>
    /// Used to execute the ModelPrepCommand.
    /// </summary>
    /// <remarks>
    /// <p>This <c>SimpleCommand</c> is only invoked once, by
    /// <c>ApplicationFacade</c> when the Core is first initialized. 
    /// It registers all the Proxies of the main Application.</p>
    /// </remarks>
    public override void Execute(INotification notification)
    {
        // Proxies are registered before any mediator or command, because StartupCommand runs this
        // step first. Code that retrieves a proxy by name finds it only after this step.
        Facade.RegisterProxy(new GameProxy());
        Facade.RegisterProxy(new SceneProxy());
        // Each proxy is looked up by its name, so a second proxy with the same name replaces the
        // first one.
        Facade.RegisterProxy(new CarProxy());
        Facade.RegisterProxy(new InformationProxy());
        Facade.RegisterProxy(new LocalizationProxy());
        Facade.RegisterProxy(new PatternProxy());
    }
}
