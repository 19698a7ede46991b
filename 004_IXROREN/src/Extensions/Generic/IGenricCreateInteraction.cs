/*
 * Contract for building a WPF element that represents an add-on device element, optionally shown
 * as inactive.
 */
using IXROREN.neXt.Interfaces.Extension;
using System.Windows;

namespace IXROREN.Extensions.Generic
{
    public interface IGenricCreateInteraction
    {
        FrameworkElement CreateInteraction(AddonDeviceElement addonDeviceElement, bool asInactive = false);
    }
}
