using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// A MacroCommand subclass
/// </summary>
/// <remarks>
/// <p>A <c>MacroCommand</c> executes multiple <c>ICommand</c>s
/// each in its own transactional context within a single "thread" of
/// execution (see the <c>MacroCommand</c> comments for more
/// on this idea).</p>
/// </remarks>
public class StartupCommand : MacroCommand
{
    /// <summary>
    /// Adds the <c>ModelPrepCommand</c>, <c>ViewPrepCommand</c>
    /// and <c>ControllerPrepCommand</c> as subCommands and executes them.
    /// </summary>
    /// <remarks>
    /// <p>This method invokes the Execute method on
    /// the MacroCommands subcommands mappings and instances.</p>
    /// </remarks>
    public override void Execute(INotification notification)
    {
        // Order matters: the proxies must exist before the mediators, which may retrieve them when
        // they register.
        AddSubCommand(typeof(ModelPrepCommand));
        AddSubCommand(typeof(ViewPrepCommand));
        AddSubCommand(typeof(ControllerPrepCommand));
        // The base Execute runs the sub-commands in the order they were added.
        base.Execute(notification);
    }

}
