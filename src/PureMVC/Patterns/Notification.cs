/*
 * Holds a named message with an optional body and type and formats all three as text; the shorter
 * constructors pass null for whichever of body and type they lack.
 */
using System;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public partial class Notification : INotification
    {
        public virtual string Name { get; private set; }
        public virtual object Body { get; set; }
        public virtual string Type { get; set; }

        public Notification(string name) :
            this(name, null, null)
        {
        }

        public Notification(string name, object body) :
            this(name, body, null)
        {
        }

        public override string ToString()
        {
            string msg = "Notification Name: " + Name;
            // A null body or type prints as the word null instead of calling ToString on it.
            msg += "\nBody:" + ((Body == null) ? "null" : Body.ToString());
            msg += "\nType:" + ((Type == null) ? "null" : Type);
            return msg;
        }
    }
}
