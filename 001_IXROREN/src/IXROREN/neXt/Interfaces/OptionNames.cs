/*
 * Holds two option key strings as compile-time constants.
 */
namespace IXROREN.neXt.Interfaces
{
    public static class OptionNames
    {
        public const string Sensitivity = "SENSITIVITY";
        public const string Name = "NAME";
    }
}
