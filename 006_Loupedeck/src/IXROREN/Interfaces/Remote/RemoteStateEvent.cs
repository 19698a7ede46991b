/*
 * A remote action that carries one integer state with its tag. The parameterless constructor
 * leaves State at 0.
 */
using System;
namespace IXROREN.Interfaces.Remote {
    public sealed class RemoteStateEvent : RemoteAction {
        public Int32 State { get; set; }

        public RemoteStateEvent() { }

        public RemoteStateEvent(String tag, Int32 state) : base(tag) { State = state; }
    }
}
