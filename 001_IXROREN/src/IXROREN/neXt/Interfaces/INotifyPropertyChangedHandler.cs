/*
 * Receives the name of a property whose value has just changed.
 */
namespace IXROREN.neXt.Interfaces
{
    public interface INotifyPropertyChangedHandler
    {
        void OnNotifyPropertyChanged(string propertyName);
    }
}
