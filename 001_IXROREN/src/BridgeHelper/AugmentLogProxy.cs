/*
 * Collects log lines in one static buffer that every instance shares. Each new instance appends
 * another "AugmentLOG" header, and ToString returns everything collected so far.
 */
using System.Text;

namespace BridgeHelper
{
    public class AugmentLogProxy
    {
        private static StringBuilder AugmentLogSB = new StringBuilder(1024);

        public AugmentLogProxy()
        {
            AugmentLogSB.AppendLine("AugmentLOG");
        }

        public void AppendLine(string line)
        {
            AugmentLogSB.AppendLine(line);
        }

        public override string ToString()
        {
            return AugmentLogSB.ToString();
        }
    }
}
