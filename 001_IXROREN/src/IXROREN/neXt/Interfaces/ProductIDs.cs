#if !SPADNEXT

namespace IXROREN.neXt.Interfaces
{
    public class ProductIDs
    {
        public const string SaitekBIP = "0x0B4E";
        public const string SaitekSwitchPanel = "0x0D67";
        public const string SaitekMultiPanel = "0x0D06";
        public const string SaitekFIP = "0xA2AE";
        public const string SaitekRadioPanel = "0x0D05";
    }
}
#endif
