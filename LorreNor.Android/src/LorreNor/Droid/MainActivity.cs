/*
 * Hosts the Xamarin.Forms application in a single-instance, portrait, full-screen activity.
 * OnCreate fixes the font scale, publishes the instance through the static mainActivity field and
 * routes MessagingCenter messages from the report pages to orientation changes. It then sets
 * full-screen window flags, initializes the dialog, popup and DevExpress libraries, and starts
 * Forms and App. Back presses go first to open popups. Returning from another activity with a
 * positive request code clears the notification counter in MyApplication.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Media;
using Com.Alibaba.Sdk.Android.Push.Noonesdk;
using Android.Widget;
using Acr.UserDialogs;
using LorreNor.View.Report;
using Android.Graphics;
using static Android.Views.Display;
using Android.Support.V4.View;
using Android.Util;

namespace LorreNor.Droid
{
    [Activity(Label = "@string/app_name", Icon = "@mipmap/ic_launcher", Theme = "@style/activity_extend_fullscreen", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, LaunchMode = LaunchMode.SingleInstance,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate and read by OrientationService when it cannot get an activity from the
        /// application context; it stays null until the first OnCreate.
        /// </summary>
        public static MainActivity mainActivity = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Runs before base.OnCreate, so the views created afterwards already use the fixed
            // scale.
            InitFontScale();

            mainActivity = this;
            // Forms' AppCompat activity reads these layout ids during base.OnCreate, so they must
            // be set before that call.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // These flags hide the navigation and status bars and let content lay out beneath
            // them; they are applied to the decor view further down.
            var uiOptions = (int)global::Android.Views.SystemUiFlags.HideNavigation
                | (int)global::Android.Views.SystemUiFlags.Fullscreen
                | (int)global::Android.Views.SystemUiFlags.LayoutStable
                | (int)global::Android.Views.SystemUiFlags.LayoutFullscreen
                ;

            // Each report dialog type can switch the activity to landscape and back to portrait,
            // while MainPage can only force portrait. Subscriptions are keyed by sender type, so
            // the same message from any other type is ignored.
            MessagingCenter.Subscribe<DlgReport1View>(this, "AllowLandscape", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            });

            MessagingCenter.Subscribe<DlgReport1View>(this, "PreventLandscape", sender =>
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            });

            MessagingCenter.Subscribe<MainPage>(this, "PreventLandscape", sender =>
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            });

            MessagingCenter.Subscribe<DlgReport2View>(this, "AllowLandscape", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            });

            MessagingCenter.Subscribe<DlgReport2View>(this, "PreventLandscape", sender =>
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            });

            MessagingCenter.Subscribe<DlgReport3View>(this, "AllowLandscape", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            });
            MessagingCenter.Subscribe<DlgReport3View>(this, "PreventLandscape", sender =>
            {
                RequestedOrientation = ScreenOrientation.Portrait;
            });

            this.Window.DecorView.SystemUiVisibility = (global::Android.Views.StatusBarVisibility)uiOptions;
            this.Window.SetStatusBarColor(global::Android.Graphics.Color.Argb(0, 0, 0, 0));

            //UserDialogs
            UserDialogs.Init(() => this);

            // Replaces the full-screen launch theme named in the Activity attribute with MainTheme
            // before base.OnCreate builds the views.
            base.SetTheme(Resource.Style.MainTheme);

            //Popup
            Rg.Plugins.Popup.Popup.Init(this, savedInstanceState);
            //DevExpress
            DevExpress.Mobile.Forms.Init();

            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
            new GlobalContent().Init();
            App.loadFirst();
            LoadApplication(new App());
        }

        private void InitFontScale()
        {
            // 字体不随系统字体缩放而缩放问题
            //解决方案：重新配置上下文的文字缩放相关信息
            Android.Content.Res.Configuration configuration = Resources.Configuration; // 获取设置对象
            configuration.FontScale = 1; //1是设置默认，大于1是正常比例增大，小于1是正常比例缩小
                                         // 重新配置context的资源文件
            DisplayMetrics metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metrics);
            // With FontScale set to 1, ScaledDensity equals Density. At a density of 3.0, 14sp
            // text is drawn 42px high whatever font size the user picked in system settings.
            metrics.ScaledDensity = configuration.FontScale * metrics.Density;
            BaseContext.Resources.UpdateConfiguration(configuration, metrics);
        }

        public override void OnBackPressed()
        {
            // Rg插件
            if (!Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed))
            {
                // Do something if there are no popup pages open  
            }
        }

        protected override void OnActivityResult([GeneratedEnum] int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Any positive request code counts, whatever the result code or data; the base
            // implementation is not called.
            if (requestCode > 0) //msgCenter 重置
            {
                MyApplication.Current.ResetMsgCounter();
            }
        }

        /// <summary>  
        /// 设置状态栏透明  
        /// </summary>  
        /// <param name="activity"></param>  
        /// <param name="on"></param>  
        [global::Android.Annotation.TargetApi(Value = 19)]
        static void setTranslucentStatus(Activity activity, bool on)
        {
            global::Android.Views.Window win = activity.Window;
            // The OR sets only the TranslucentStatus bit, and the AND with its complement clears
            // only that bit, so all other window flags are left as they were.
            global::Android.Views.WindowManagerLayoutParams winParams = win.Attributes;
            //全透明
            if (on)
                winParams.Flags |= global::Android.Views.WindowManagerFlags.TranslucentStatus;
            else
                winParams.Flags &= ~global::Android.Views.WindowManagerFlags.TranslucentStatus;
            // Assigning the parameters back to Attributes is what makes the window apply the
            // changed flag.
            win.Attributes = winParams;
        }

        public void OnFailed(string p0, string p1)
        {
            // Shows the two failure strings in a long toast.
            Toast.MakeText(this, $"AliPush init failed!p0: {p0}, p1: {p1}", ToastLength.Long).Show();
        }

        public void OnSuccess(string p0)
        {
            Toast.MakeText(this, "AliPush init ok!", ToastLength.Long).Show();
        }
    }
}
