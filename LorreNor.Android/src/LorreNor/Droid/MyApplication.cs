/*
 * Application subclass that starts the push SDK on launch and registers itself as the callback for
 * that registration. It also creates the notification channel that local notifications are posted
 * to. The static Current property is set in OnCreate, and the message receiver uses it to call
 * CreateNotification. Each call posts a separate notification that reopens the app when tapped.
 * msg_counter counts posted notifications until MainActivity resets it.
 */
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Widget;
using Com.Alibaba.Sdk.Android.Push.Noonesdk;
using Java.Lang;
using LorreNor.ViewModel;
using System;
using Plugin.XControlLib.Helper;

namespace LorreNor.Droid
{
    [global::Android.App.ApplicationAttribute]
    class MyApplication : global::Android.App.Application, Com.Alibaba.Sdk.Android.Push.ICommonCallback
    {
        // 系统通知
        static int notificationId = 0;
        /// <summary>
        /// channel_id is used both to create the channel and by every notification builder; on
        /// Android 8.0 and later, a channel with this id must exist for the notifications to
        /// appear.
        /// </summary>
        readonly string channel_id = "yyq_warning";
        readonly string channel_name = "易用气通知";
        readonly string channel_desc = "用于易用气系统的设备运营通知和告警";

        public static MyApplication Current { get; set; }

        int msg_counter = 0;

        string callbackName = "MyApplication";

        /// <summary>
        /// Xamarin calls this constructor form for Application subclasses when it wraps the Java
        /// instance.
        /// </summary>
        public MyApplication(IntPtr handle, JniHandleOwnership ownerShip)
            : base(handle, ownerShip)
        {

        }

        public override void OnCreate()
        {
            base.OnCreate();
            // MyMessageReceiver reaches this instance through Current to post notifications.
            Current = this;

            //阿里云移动推送初始化

            //必须在每次启动的时候都初始化，process中初始化是由于接收log crash handle会运行
            if (Looper.MyLooper() == MainLooper)
            { //判断当前进程是否为主进程，规避 https://github.com/aliyun/alicloud-android-demo/issues/99
                // Init must come before CloudPushService is read; registration reports back
                // through this class's OnSuccess and OnFailed.
                PushServiceFactory.Init(Android.App.Application.Context);
                var pushService = PushServiceFactory.CloudPushService;

                pushService.Register(Android.App.Application.Context, "YOUR_ALIPUSH_APP_KEY", 
                    "YOUR_ALIPUSH_APP_SECRET",this);
            }
            // This call sits outside the main-looper check, so it runs on every OnCreate; creating
            // a channel with an id that already exists does not duplicate it.
            CreateNotificationChannel();
        }

        public void ResetMsgCounter()
        {
            msg_counter = 0;
        }

        private void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Notification channels are new in API 26(Android 8.0) and not available on prior iterations
                // of the platform.
                return;
            }

            //NotificationChannel
            var notificationChannel = new NotificationChannel(channel_id, channel_name, NotificationImportance.Default)
            { Description = channel_desc };

            //NotifManager
            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            notificationManager.CreateNotificationChannel(notificationChannel);
        }

        public void CreateNotification(string title, string message)
        {
            msg_counter++;    // notification的id必须不同才能显示多条
            // notificationId is static and grows by one per call, so the third message gets id 3.
            // It serves as both the notification id and the PendingIntent request code.
            notificationId++;


            // The notification is built against channel_id, and SetAutoCancel removes it once it
            // is tapped.
            var builder = new Android.Support.V4.App.NotificationCompat.Builder(this, channel_id)
            .SetContentTitle(title)
            .SetContentText(message)
            .SetAutoCancel(true)
            // intent
            .SetContentIntent(GetRunningIntent(notificationId))
            .SetSmallIcon(Resource.Drawable.ic_notification)
            ;

            var notification = builder.Build();

            var notificationManager = GetSystemService(Android.App.Service.NotificationService) as NotificationManager;
            notificationManager.Notify(notificationId, notification);
        }

        PendingIntent GetRunningIntent(int _notificationId)
        {
            // The launcher intent reopens the app's main entry; NewTask, as the launcher sets it,
            // brings the existing task to the front instead of starting a new one.
            var intent = PackageManager
                .GetLaunchIntentForPackage(PackageName)
                .SetPackage(null)
                .SetFlags(ActivityFlags.NewTask);

            // With flags 0, a distinct request code per notification keeps each PendingIntent
            // separate instead of reusing one created earlier for an equal intent.
            return PendingIntent.GetActivity(this, _notificationId, intent, 0);
        }

        public void OnFailed(string p0, string p1)
        {
            // Shows the failure strings in a toast with the MyApplication label and logs them.
            var s = string.Format("{0} {1} {2}", callbackName, p0, p1);
            GlobalHelper.ShowToast(s);
            System.Console.WriteLine("MyApplication call AliPush failed. Callback Name: {0}, p0:{1}, p1:{2}",
                callbackName, p0, p1);
        }

        public void OnSuccess(string p0)
        {
            // Success is only logged.
            Console.WriteLine("MyApplication call AliPush successfully. Callback Name: {0} p0:  {1}", callbackName, p0);
        }
    }
}
