/*
 * A query specialised for pages. Each page has a name, a Guid identifier, and separate active and
 * default flags.
 */
using System;
namespace IXROREN.Interfaces.Remote {
    public class RemoteQueryPages : RemoteQuery<RemotePage> { }

    public class RemotePage {
        public String PageName { get; set; }

        public Guid PageId { get; set; }

        public Boolean IsActivePage { get; set; }

        public Boolean IsDefaultPage { get; set; }
    }
}
