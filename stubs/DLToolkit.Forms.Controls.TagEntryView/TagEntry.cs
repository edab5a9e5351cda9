// Stand-in for the DLToolkit TagEntryView package (not served here): the entry its tag view types
// in, which the Android head gives a renderer of its own.
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class TagEntry : Entry
    {
    }
}
