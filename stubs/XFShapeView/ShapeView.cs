// Stand-in for the XFShapeView package (not served here): a view that draws one shape; it keeps
// the shape's kind, colour and size, and nothing is drawn on the phone played here.
using Xamarin.Forms;

namespace XFShapeView
{
    public enum ShapeType
    {
        Box,
        Circle,
        Star,
        Triangle,
    }

    public class ShapeView : ContentView
    {
        public ShapeType ShapeType { get; set; }
        public float CornerRadius { get; set; }
        public Color Color { get; set; }
        public float BorderWidth { get; set; }
    }
}
