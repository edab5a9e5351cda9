using Plugin.XControlLib;

[assembly: Xamarin.Forms.Dependency(typeof(Plugin.XControlLib.Droid.Implement.AppVersionService))]
namespace Plugin.XControlLib.Droid.Implement
{
    /// <summary>
    /// The version name and code of the installed package, as its manifest gives them.
    /// </summary>
    public class AppVersionService : IAppVersion
    {
        public string GetVersion()
        {
            var context = global::Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public int GetBuild()
        {
            var context = global::Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }
    }
}
