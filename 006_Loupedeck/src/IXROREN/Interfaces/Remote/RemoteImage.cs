using System;
namespace IXROREN.Interfaces.Remote {
    /// <summary>
    /// An image (PNG bytes) the program sends for a tag; Id rises with each new image.
    /// </summary>
    public sealed class RemoteImage : RemoteAction {
        public Byte[] Image { get; set; }
    }
}
