namespace IXROREN.neXt.Interfaces
{
    /// <summary>
    /// Called once an object has been loaded from XML.
    /// </summary>
    public interface IXmlAfterLoading
    {
        void OnAfterLoading();
    }
}
