/*
 * A plain record pairing a tag name and an image tag with a WPF Transform and a visibility flag;
 * the constructor copies its arguments, and the flag defaults to false.
 */
using System.Windows.Media;

namespace Saitek.X52
{
    class ButtonTransformation
    {
        public string TagName;
        public string ImageTag;
        public Transform Transformation;
        public bool IsVisibilityTranform;
        public ButtonTransformation(string tag, string image, Transform transformation, bool isVis = false)
        {
            TagName = tag;
            ImageTag = image;
            Transformation = transformation;
            IsVisibilityTranform = isVis;
        }
    }
}
