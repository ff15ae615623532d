/*
 * Lets subclasses send notifications without holding a facade themselves: each overload passes its
 * arguments unchanged to the facade read from Facade.Instance when the object is constructed.
 */
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notifier : INotifier
    {
        /// <summary>
        /// Every SendNotification overload forwards through this field: the running facade.
        /// </summary>
        private IFacade facade = PureMVC.Patterns.Facade.Instance;

        /// <summary>
        /// Read-only, so subclasses see the same facade that the field initializer captured, for
        /// the object's whole lifetime.
        /// </summary>
        protected IFacade Facade
        {
            get { return this.facade; }
        }

        public virtual void SendNotification(string notificationName)
        {
            facade.SendNotification(notificationName);
        }

        public virtual void SendNotification(string notificationName, object body)
        {
            facade.SendNotification(notificationName, body);
        }

        public virtual void SendNotification(string notificationName, object body, string type)
        {
            facade.SendNotification(notificationName, body, type);
        }
    }
}
