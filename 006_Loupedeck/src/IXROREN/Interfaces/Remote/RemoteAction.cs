using System;
namespace IXROREN.Interfaces.Remote {
    /// <summary>
    /// Base of every message to and from the remote API; Type names the concrete class so a reader knows what to read.
    /// </summary>
    public class RemoteAction {
        public String Type { get; set; }

        public String Tag { get; set; }

        public Int64 Id { get; set; }

        public RemoteError Error { get; set; }

        public RemoteAction() { Type = GetType().Name; }

        public RemoteAction(String tag) : this() { Tag = tag; }
    }
}
