/*
 * Settings the XML writer reads: callbacks on, ID and target output, purpose.
 */
namespace IXROREN.neXt.Interfaces
{
    public interface IXmlCallBackOptions
    {
        bool EnableCallbacks { get; }

        bool SerializeID { get; }

        bool SerializeTarget { get; }

        XmlSerilizationPurpose XmlSerilizationPurpose { get; }
    }
}
