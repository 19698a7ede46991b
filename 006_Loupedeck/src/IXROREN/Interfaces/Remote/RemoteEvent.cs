/*
 * Describes a remote action that names a trigger and can also carry either an integer value or a
 * string parameter. Each constructor fills only the members it takes, so the others keep their
 * defaults.
 */
using System;
namespace IXROREN.Interfaces.Remote {
    public sealed class RemoteEvent : RemoteAction {
        public String Trigger { get; set; }

        public Int32 Value { get; set; }

        public String Parameter { get; set; }

        public RemoteEvent() { }

        public RemoteEvent (String tag, String trigger) : base(tag) { Trigger = trigger; }

        /// <summary>
        /// Parameter stays null here, and the string overload below leaves Value at 0.
        /// </summary>
        public RemoteEvent(String tag, String trigger, Int32 value) : base(tag) { Trigger = trigger; Value = value; }

        public RemoteEvent(String tag, String trigger, String parameter) : base(tag) {
            Tag = tag;
            Trigger = trigger;
            Parameter = parameter;
        }

    }
}
