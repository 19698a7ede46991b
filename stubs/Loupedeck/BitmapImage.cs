// Stand-in for the Loupedeck plugin API: an image an action hands to the service. It holds the image bytes and
// is valid when they are a PNG; the service would draw it on the device.
namespace Loupedeck
{
    using System;
    using System.Linq;

    public class BitmapImage
    {
        private static readonly Byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        private readonly Byte[] data;

        private BitmapImage(Byte[] data)
        {
            this.data = data;
        }

        public Byte[] ToArray() => (Byte[])this.data.Clone();

        public Boolean IsValid() => this.data.Length > PngSignature.Length && this.data.Take(PngSignature.Length).SequenceEqual(PngSignature);

        public static Boolean TryCreateFromArray(Byte[] data, out BitmapImage image)
        {
            image = data == null ? null : new BitmapImage((Byte[])data.Clone());
            if (image != null && image.IsValid())
            {
                return true;
            }
            image = null;
            return false;
        }

        public static Boolean TryCreateFromBase64String(String base64, out BitmapImage image)
        {
            try
            {
                return TryCreateFromArray(Convert.FromBase64String(base64), out image);
            }
            catch (FormatException)
            {
                image = null;
                return false;
            }
        }

        public static BitmapImage FromImageBase(BitmapImage image) => new BitmapImage(image.data);
    }
}
