/*
 * Carries a numeric error code and its message text, both freely settable.
 */
using System;
namespace IXROREN.Interfaces.Remote {
    public sealed class RemoteError {
        public Int32 ErrorCode { get; set; }
        public String ErrorMessage { get; set; }
    }
}
