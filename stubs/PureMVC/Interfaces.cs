// Stand-in for the PureMVC framework's interfaces (the part that src/PureMVC does not hold).
// IProxy, in PureMVC.Patterns where this project names it, carries LoadConfig, through which GameProxy loads every proxy's config.
using System;
using System.Collections.Generic;

namespace PureMVC.Interfaces
{
    using PureMVC.Patterns;

    public interface INotification
    {
        string Name { get; }
        object Body { get; set; }
        string Type { get; set; }
        string ToString();
    }

    public interface INotifier
    {
        void SendNotification(string notificationName);
        void SendNotification(string notificationName, object body);
        void SendNotification(string notificationName, object body, string type);
    }

    public interface ICommand
    {
        void Execute(INotification notification);
    }

    public interface IMediator
    {
        string MediatorName { get; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
    }

    public interface IFacade : INotifier
    {
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        void RegisterCommand(string notificationName, Type commandType);
        void RegisterMediator(IMediator mediator);
    }
}

namespace PureMVC.Patterns
{
    /// <summary>This project's proxies name IProxy through PureMVC.Patterns.</summary>
    public interface IProxy
    {
        string ProxyName { get; }
        void LoadConfig(Action<bool> OnConfigLoaded);
    }
}
