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

        public virtual bool HasCommand(string notificationName) { return m_Commands.ContainsKey(notificationName); }

        public virtual void RegisterProxy(IProxy proxy)
        {
            m_Proxies[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public virtual IProxy RetrieveProxy(string proxyName) { return m_Proxies.TryGetValue(proxyName, out var p) ? p : null; }

        public virtual IProxy RemoveProxy(string proxyName)
        {
            if (!m_Proxies.TryGetValue(proxyName, out var p)) return null;
            m_Proxies.Remove(proxyName);
            p.OnRemove();
            return p;
        }

        public virtual bool HasProxy(string proxyName) { return m_Proxies.ContainsKey(proxyName); }

        public virtual void RegisterMediator(IMediator mediator)
        {
            if (m_Mediators.ContainsKey(mediator.MediatorName)) return;
            m_Mediators[mediator.MediatorName] = mediator;
            foreach (var name in mediator.ListNotificationInterests()) AddObserver(name, mediator, mediator.HandleNotification);
            mediator.OnRegister();
        }

        public virtual IMediator RetrieveMediator(string mediatorName) { return m_Mediators.TryGetValue(mediatorName, out var m) ? m : null; }

        public virtual IMediator RemoveMediator(string mediatorName)
        {
            if (!m_Mediators.TryGetValue(mediatorName, out var m)) return null;
            foreach (var name in m.ListNotificationInterests()) RemoveObserver(name, m);
            m_Mediators.Remove(mediatorName);
            m.OnRemove();
            return m;
        }

        public virtual bool HasMediator(string mediatorName) { return m_Mediators.ContainsKey(mediatorName); }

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
        protected object m_data;

        public Proxy() : this(NAME, null) { }
        public Proxy(string proxyName) : this(proxyName, null) { }
        public Proxy(string proxyName, object data)
        {
            m_proxyName = proxyName ?? NAME;
            m_data = data;
        }

        public virtual string ProxyName { get { return m_proxyName; } }
        public virtual object Data { get { return m_data; } set { m_data = value; } }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }

        /// <summary>A proxy with no config of its own has nothing to load and never answers.</summary>
        public void LoadConfig(Action<bool> OnConfigLoaded) { }
    }

    public class Mediator : Notifier, IMediator
    {
        public const string NAME = "Mediator";
        protected string m_mediatorName;
        protected object m_viewComponent;

        public Mediator() : this(NAME, null) { }
        public Mediator(string mediatorName) : this(mediatorName, null) { }
        public Mediator(string mediatorName, object viewComponent)
        {
            m_mediatorName = mediatorName ?? NAME;
            m_viewComponent = viewComponent;
        }

        public virtual string MediatorName { get { return m_mediatorName; } }
        public virtual object ViewComponent { get { return m_viewComponent; } set { m_viewComponent = value; } }
        public virtual IList<string> ListNotificationInterests() { return new List<string>(); }
        public virtual void HandleNotification(INotification notification) { }
        public virtual void OnRegister() { }
        public virtual void OnRemove() { }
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
