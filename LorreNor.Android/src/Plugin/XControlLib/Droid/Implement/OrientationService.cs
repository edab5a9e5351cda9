/*
 * Implements IOrientationService for the Xamarin.Forms DependencyService by setting the requested
 * orientation of an Android activity. Landscape and Portrait first try the application context as
 * an activity and otherwise use the static MainActivity.mainActivity. When neither is available,
 * the call does nothing. EnableRotation has no effect.
 */
using Plugin.XControlLib.Interface;
using LorreNor.Droid;

[assembly: Xamarin.Forms.Dependency(typeof(Plugin.XControlLib.Droid.Implement.OrientationService))]
namespace Plugin.XControlLib.Droid.Implement
{
    public class OrientationService : IOrientationService
    {
        public void EnableRotation(bool enable)
        {
            // none
        }

        public void Landscape()
        {
            // The as-cast yields null instead of throwing when the context is not an Activity, and
            // null selects the fallback branch.
            var ctxActivity = global::Android.App.Application.Context as global::Android.App.Activity;
            if (ctxActivity != null)
                ctxActivity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Landscape;
            else
            {
                if(MainActivity.mainActivity!=null)
                    MainActivity.mainActivity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Landscape;
            }
        }

        public void Portrait()
        {
            var ctxActivity = global::Android.App.Application.Context as global::Android.App.Activity;
            if (ctxActivity != null)
                ctxActivity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
            else
            {
                if (MainActivity.mainActivity != null)
                    MainActivity.mainActivity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
            }
        }
    }
}
