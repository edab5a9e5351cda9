using Plugin.XControlLib.Interface;

[assembly: Xamarin.Forms.Dependency(typeof(Plugin.XControlLib.XControlLibImp))]
namespace Plugin.XControlLib
{
    /// <summary>
    /// Hands out the library's REST client; registered with the DependencyService.
    /// </summary>
    public class XControlLibImp : IXControlLib
    {
        public IRestClient GetRestClient()
        {
            return new MyRestClient();
        }
    }
}
