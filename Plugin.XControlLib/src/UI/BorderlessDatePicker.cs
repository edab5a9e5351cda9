using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    /// <summary>
    /// A date picker without the underline; its own renderer removes it.
    /// </summary>
    public class BorderlessDatePicker : DatePicker
    {
    }
}
