#if !SPADNEXT

namespace IXROREN.neXt.Interfaces
{
    public class VendorIDs
    {
        public const string Saitek = "0x06A3";
        public const int iSaitek = 0x06A3; //1699
        public const int iUltimarc = 0xD209; //53769
    }
}
#endif
