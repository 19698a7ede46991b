/*
 * A generic query action whose results come back as a typed list. QueryResults stays null until
 * something assigns it.
 */
using System.Collections.Generic;
namespace IXROREN.Interfaces.Remote {
    public class RemoteQuery<T> : RemoteAction {
        public List<T> QueryResults { get; set; }
    }
}
