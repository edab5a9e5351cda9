/*
 * Receives push messages and notifications from the push SDK and turns them into local Android
 * notifications. OnNotification and OnMessage both hand a title and text to
 * MyApplication.Current.CreateNotification. Tapping an SDK notification starts MainActivity in a
 * new task, and the remaining callbacks are left empty. OnReceive passes each broadcast to the SDK
 * base class first, then holds a partial wake lock while it checks for a boot-completed action,
 * starting MainActivity in that case.
 */
using Android.App;
using Android.Content;
using Android.Widget;
using Com.Alibaba.Sdk.Android.Push;
using Com.Alibaba.Sdk.Android.Push.Notification;
using System.Collections.Generic;
using Android.OS;
using LorreNor.Droid;

namespace com.rennelin.lorrenor
{
    /// <summary>
    /// 1. BroadcastReceiver为接收消息的广播
    /// 
    /// ref: https://github.com/aliyun/alicloud-android-demo/blob/android%E5%8C%BA%E5%9F%9F/android%E5%8C%BA%E5%9F%9F/app/src/main/java/com/alibaba/sdk/android/push/MyMessageReceiver.java
    /// 
    /// 
    /// </summary>
    [BroadcastReceiver(Name = "com.rennelin.lorrenor.MyMessageReceiver",
        Enabled = true, Exported = true, Permission = "com.google.android.c2dm.permission.SEND")]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.RECEIVE" }, Categories = new string[] { "PACKAGEIDENTIFIER" })]
    [IntentFilter(new string[] { "com.google.android.c2dm.intent.REGISTRATION" }, Categories = new string[] { "PACKAGEIDENTIFIER" })]
    [IntentFilter(new string[] { "com.google.android.gcm.intent.RETRY" }, Categories = new string[] { "PACKAGEIDENTIFIER" })]
    public class MyMessageReceiver : Com.Alibaba.Sdk.Android.Push.MessageReceiver
    {
        public readonly string REC_TAG = "receiver";

        public override void OnReceive(Context context, Intent intent)
        {
            // Called first so the SDK's own handling of the broadcast runs before the wake-lock
            // section.
            base.OnReceive(context, intent);
            PowerManager.WakeLock wakeLock;
            var powerManager = PowerManager.FromContext(context);
            wakeLock = powerManager.NewWakeLock(WakeLockFlags.Partial, "GCM Broadcast Reciever Tag");
            // A partial wake lock keeps the CPU awake, but not the screen, until the Release call
            // below.
            wakeLock.Acquire();
            if (intent.Action == "android.intent.action.BOOT_COMPLETED")
            {
                // Only this action starts the app from here; every other broadcast just acquires
                // and releases the lock.
                context.StartActivity(typeof(MainActivity));
            }
            wakeLock.Release();
        }

        /// <summary>
        ///     收到通知时，会调用本回调。
        ///     不建议在此方法里写耗时逻辑，建议通过异步处理。
        ///     参数说明:
        ///     title 通知标题
        ///     summary 通知内容
        ///     extraMap 通知附加字段
        /// </summary>
        protected override void OnNotification(Android.Content.Context context,
            string title, string summary, System.Collections.Generic.IDictionary<string, string> extraMap)
        {
            // Relies on MyApplication.Current, which is set in MyApplication.OnCreate; Android
            // runs that before any receiver in the process.
            MyApplication.Current.CreateNotification(title, summary);

            System.Console.WriteLine("##MyMessageReceiver Receive notification, title: " + title + ", summary: " + summary +
                ", extraMap: " + extraMap);
        }

        /// <summary>
        ///     收到消息回调，使用CPushMessage结构。
        /// </summary>
        protected override void OnMessage(Context context, CPushMessage cPushMessage)
        {
            System.Console.WriteLine("##MyMessageReceiver onMessage, messageId: " + cPushMessage.MessageId +
                ", title: " + cPushMessage.Title +
                ", content:" + cPushMessage.Content);

            // Message payloads get the same local notification as OnNotification, using the
            // message's title and content.
            MyApplication.Current.CreateNotification(cPushMessage.Title, cPushMessage.Content);
        }

        /// <summary>
        ///     通知点击回调事件
        ///     参数说明:
        ///     title 通知标题
        ///     summary 通知内容
        ///     extraMap 通知附加字段
        /// </summary>
        protected override void OnNotificationOpened(Context context, string title, string summary, string extraMap)
        {
            // The toast is shown before MainActivity starts; because MainActivity uses
            // SingleInstance launch mode, an existing instance is brought forward and no second
            // one is created.
            Toast.MakeText(context, "正在强制启动应用... ...", ToastLength.Long).Show();
            // Starting an activity from a receiver context needs the NewTask flag.
            context.StartActivity(new Intent(context, typeof(MainActivity)).SetFlags(ActivityFlags.NewTask));
        }

        /// <summary>
        ///     通知无动作回调事件
        ///     参数说明:
        ///         title 通知标题
        ///         summary 通知内容
        ///         extraMap 通知附加字段
        /// </summary>
        protected override void OnNotificationClickedWithNoAction(Context context, string title, string summary, string extraMap)
        {
        }

        /// <summary>
        ///     推送被删除时收到
        ///     参数说明:
        ///     messageId 删除的推送消息ID
        /// </summary>
        protected override void OnNotificationRemoved(Context context, string messageId)
        {

        }

        /// <summary>
        ///     接收push通道消息
        ///     参数说明:
        ///     title 消息标题
        ///     summary 消息内容
        ///     extraMap 消息附加字段
        ///     openType 点击后续动作，1 - 打开app， 2 - 打开特殊Activity, 3 - 打开网页
        ///     openActivity 打开特殊Activity的目标Activity
        ///     openUrl 打开网页的目标Url
        /// </summary>
        protected override void OnNotificationReceivedInApp(Context context, string title, string summary,
            IDictionary<string, string> extraMap,
            int openType, string openActivity, string openUrl)
        {
            
        }
    }
}
