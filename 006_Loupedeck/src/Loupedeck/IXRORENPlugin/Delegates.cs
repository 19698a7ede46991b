/*
 * A generic event handler delegate whose sender type is a type parameter rather than object.
 */
namespace Loupedeck.IXRORENPlugin {
    public delegate void EventHandler<TSenderArg, TEventArgs>(TSenderArg sender, TEventArgs e);
}
