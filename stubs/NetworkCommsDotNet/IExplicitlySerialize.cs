// Stand-in for the one interface of the NetworkCommsDotNet library (not served by NuGet here) that the data
// contracts of 003 implement: a contract writes itself to a stream and reads itself back.
using System.IO;

namespace NetworkCommsDotNet.DPSBase
{
    public interface IExplicitlySerialize
    {
        void Serialize(Stream outputStream);

        void Deserialize(Stream inputStream);
    }
}
