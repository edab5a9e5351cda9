// Stand-in for the Xamarin.Forms.DataGrid package (not served here): the app only initialises it,
// and nothing of it needs to be set up on the phone played here.
namespace Xamarin.Forms.DataGrid
{
    public static class DataGridComponent
    {
        public static void Init()
        {
        }
    }
}
