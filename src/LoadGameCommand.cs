using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

/// <summary>
/// A SimpleCommand subclass, which starts the game.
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
internal class LoadGameCommand : SimpleCommand
{
    /// <summary>
    /// The table is static, so all instances share it, and it is built on the first Execute call.
    /// The only entry is LOAD_GAME mapped to 0.
    /// </summary>
    static Dictionary<string, int> hashTable;
    
    /// <summary>
    /// Execute the command.
    /// </summary>
    /// <remarks>
    /// <p>Invoke the <c>StartGame</c> method of the GameProxy.</p>
    /// </remarks>
    public override void Execute(INotification notification)
    {
        // If no proxy is registered as GameProxy.PROXY_NAME, this cast yields null, and case 0 then
        // throws.
        GameProxy gameProxy = Facade.RetrieveProxy(GameProxy.PROXY_NAME) as GameProxy;
        string name = notification.Name;
        // A notification with a null name does nothing.
        if (name == null)
        {
            return;
        }
            
        if(hashTable==null)
        {
            hashTable = new Dictionary<string, int>(1);
            hashTable.Add(ApplicationFacade.LOAD_GAME, 0);
        }
            
        int caseIndex;
        // Names missing from the table, meaning anything other than LOAD_GAME, fall through
        // without acting.
        if (hashTable.TryGetValue(name, out caseIndex))
        {
            switch (caseIndex)
            {
                case 0:
                    gameProxy.StartGame();
                    break;
            }
        }
    }
        
}
