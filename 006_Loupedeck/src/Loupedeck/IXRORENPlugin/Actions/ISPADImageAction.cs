/*
 * Lets image-showing actions report a pending redraw and receive new-image notifications.
 */
namespace Loupedeck.IXRORENPlugin.Actions
{
    public interface ISPADImageAction
    {
        public bool IsDirty { get; }
        public void RaiseImageChanged(long id);
    }
}
