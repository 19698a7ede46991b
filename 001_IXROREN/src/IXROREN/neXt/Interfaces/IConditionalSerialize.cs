namespace IXROREN.neXt.Interfaces
{
    /// <summary>
    /// An object that decides for itself whether it is written for a purpose.
    /// </summary>
    public interface IConditionalSerialize
    {
        bool ShouldSerializeThis(XmlSerilizationPurpose purpose);
    }
}
