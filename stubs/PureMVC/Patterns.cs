// Stand-in for the PureMVC framework's patterns beside src/PureMVC: Facade (the first facade made
// is Instance; its constructor runs the Initialize* methods), Proxy, Mediator, SimpleCommand,
// MacroCommand and the missing half of Notification. Commands are made anew for each notification;
// a mediator's interests are read when it is registered.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public partial class Notification
    {
        public Notification(string name, object body, string type)
        {
            Name = name;
            Body = body;
            Type = type;
        }
    }

    public class Facade : IFacade
    {
        static IFacade s_Instance;

        readonly Dictionary<string, IProxy> m_Proxies = new Dictionary<string, IProxy>();
        readonly Dictionary<string, IMediator> m_Mediators = new Dictionary<string, IMediator>();
        readonly Dictionary<string, Type> m_Commands = new Dictionary<string, Type>();
        readonly Dictionary<string, List<(object owner, Action<INotification> call)>> m_Observers = new Dictionary<string, List<(object, Action<INotification>)>>();

        public static IFacade Instance
        {
            get { return s_Instance ?? new Facade(); }
        }

        public Facade()
        {
            if (s_Instance == null) s_Instance = this;
            InitializeFacade();
        }

        protected virtual void InitializeFacade()
        {
            InitializeModel();
            InitializeController();
            InitializeView();
        }

        protected virtual void InitializeModel() { }
        protected virtual void InitializeController() { }
        protected virtual void InitializeView() { }

        void AddObserver(string name, object owner, Action<INotification> call)
        {
            if (!m_Observers.TryGetValue(name, out var list)) m_Observers[name] = list = new List<(object, Action<INotification>)>();
            list.Add((owner, call));
        }

        void RemoveObserver(string name, object owner)
        {
            if (m_Observers.TryGetValue(name, out var list)) list.RemoveAll(o => o.owner == owner);
        }

        public virtual void RegisterCommand(string notificationName, Type commandType)
        {
            if (!m_Commands.ContainsKey(notificationName)) AddObserver(notificationName, m_Commands, ExecuteCommand);
            m_Commands[notificationName] = commandType;
        }

        void ExecuteCommand(INotification note)
        {
            if (!m_Commands.TryGetValue(note.Name, out var type)) return;
            ((ICommand)Activator.CreateInstance(type, true)).Execute(note);
        }

        public virtual void RemoveCommand(string notificationName)
        {
            if (m_Commands.Remove(notificationName)) RemoveObserver(notificationName, m_Commands);
        }

        /// <summary>
        /// Stores the proxy under its name, replacing any proxy of the same name; unlike PureMVC,
        /// which then calls the proxy's OnRegister, this stub calls nothing.
        /// </summary>
        public virtual void RegisterProxy(IProxy proxy)
        {
            m_Proxies[proxy.ProxyName] = proxy;
        }

        public virtual IProxy RetrieveProxy(string proxyName) { return m_Proxies.TryGetValue(proxyName, out var p) ? p : null; }

        /// <summary>
        /// PureMVC calls the mediator's OnRegister after adding its observers; this stub does not.
        /// </summary>
        public virtual void RegisterMediator(IMediator mediator)
        {
            if (m_Mediators.ContainsKey(mediator.MediatorName)) return;
            m_Mediators[mediator.MediatorName] = mediator;
            foreach (var name in mediator.ListNotificationInterests()) AddObserver(name, mediator, mediator.HandleNotification);
        }

        public virtual void SendNotification(string notificationName) { NotifyObservers(new Notification(notificationName)); }
        public virtual void SendNotification(string notificationName, object body) { NotifyObservers(new Notification(notificationName, body)); }
        public virtual void SendNotification(string notificationName, object body, string type) { NotifyObservers(new Notification(notificationName, body, type)); }

        public virtual void NotifyObservers(INotification notification)
        {
            if (notification.Name == null || !m_Observers.TryGetValue(notification.Name, out var list)) return;
            foreach (var o in list.ToArray()) o.call(notification);
        }
    }

    public class Proxy : Notifier, IProxy
    {
        public const string NAME = "Proxy";
        protected string m_proxyName;

        public Proxy(string proxyName) { m_proxyName = proxyName ?? NAME; }

        public virtual string ProxyName { get { return m_proxyName; } }

        /// <summary>A proxy with no config of its own has nothing to load and never answers.</summary>
        public void LoadConfig(Action<bool> OnConfigLoaded) { }
    }

    public class Mediator : Notifier, IMediator
    {
        public const string NAME = "Mediator";
        protected string m_mediatorName;

        public Mediator() : this(NAME) { }
        public Mediator(string mediatorName) { m_mediatorName = mediatorName ?? NAME; }

        public virtual string MediatorName { get { return m_mediatorName; } }
        public virtual IList<string> ListNotificationInterests() { return new List<string>(); }
        public virtual void HandleNotification(INotification notification) { }
    }

    public class SimpleCommand : Notifier, ICommand
    {
        public virtual void Execute(INotification notification) { }
    }

    public class MacroCommand : Notifier, ICommand
    {
        readonly List<Type> m_SubCommands = new List<Type>();

        protected void AddSubCommand(Type commandType) { m_SubCommands.Add(commandType); }

        /// <summary>Runs the sub-commands added so far, in the order they were added.</summary>
        public virtual void Execute(INotification notification)
        {
            foreach (var type in m_SubCommands.ToArray()) ((ICommand)Activator.CreateInstance(type, true)).Execute(notification);
            m_SubCommands.Clear();
        }
    }
}
