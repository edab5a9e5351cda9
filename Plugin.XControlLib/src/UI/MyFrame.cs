/*
 * Adds nothing to Frame except its own type.
 */
using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    public class MyFrame : Frame
    {
        public MyFrame()
        {
        }
    }
}
