namespace IXROREN.neXt.Interfaces
{
    /// <summary>
    /// Marks a type whose implementations extend the XML (see XmlAnyObject).
    /// </summary>
    public interface IXmlAnyObject
    {
    }
}
