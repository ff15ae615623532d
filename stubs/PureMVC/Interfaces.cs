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
        object ViewComponent { get; set; }
        IList<string> ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    public interface IFacade : INotifier
    {
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        IProxy RemoveProxy(string proxyName);
        bool HasProxy(string proxyName);
        void RegisterCommand(string notificationName, Type commandType);
        void RemoveCommand(string notificationName);
        bool HasCommand(string notificationName);
        void RegisterMediator(IMediator mediator);
        IMediator RetrieveMediator(string mediatorName);
        IMediator RemoveMediator(string mediatorName);
        bool HasMediator(string mediatorName);
    }
}

namespace PureMVC.Patterns
{
    /// <summary>This project's proxies name IProxy through PureMVC.Patterns.</summary>
    public interface IProxy
    {
        string ProxyName { get; }
        object Data { get; set; }
        void OnRegister();
        void OnRemove();
        void LoadConfig(Action<bool> OnConfigLoaded);
    }
}
