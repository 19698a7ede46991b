/*
 * Three serialization purposes numbered from 0, with Normal as the default.
 */
namespace IXROREN.neXt.Interfaces
{
    public enum XmlSerilizationPurpose
    {
        Normal,
        Export,
        Cloning
    };
}
