// Stand-in for the Aliyun mobile push SDK (not served here): the push service keeps this device's
// registration and the account bound to it, and a message sent to the device is delivered as a
// broadcast to the app's MessageReceiver, which dispatches it as the SDK does.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Com.Alibaba.Sdk.Android.Push.Notification;

namespace Com.Alibaba.Sdk.Android.Push
{
    public interface ICommonCallback
    {
        void OnFailed(string p0, string p1);
        void OnSuccess(string p0);
    }

    public interface ICloudPushService
    {
        void Register(Context context, string appKey, string appSecret, ICommonCallback callback);
        void BindAccount(string account, ICommonCallback callback);
        void UnbindAccount(ICommonCallback callback);
        string DeviceId { get; }
    }

    /// <summary>The app's receiver of push broadcasts; OnReceive hands each to the method of its kind.</summary>
    public abstract class MessageReceiver : BroadcastReceiver
    {
        public const string MessageAction = "com.alibaba.push2.action.MESSAGE_RECEIVED";
        public const string NotificationAction = "com.alibaba.push2.action.NOTIFICATION_RECEIVED";
        public const string NotificationOpenedAction = "com.alibaba.push2.action.NOTIFICATION_OPENED";
        public const string NotificationRemovedAction = "com.alibaba.push2.action.NOTIFICATION_REMOVED";

        public override void OnReceive(Context context, Intent intent)
        {
            string title = intent.GetStringExtra("title"), content = intent.GetStringExtra("content"), id = intent.GetStringExtra("msgId");
            switch (intent.Action)
            {
                case MessageAction:
                    OnMessage(context, new CPushMessage { MessageId = id, Title = title, Content = content });
                    break;
                case NotificationAction:
                    // Extras are dropped in this stub: OnNotification always gets an empty map and
                    // OnNotificationOpened gets the text "{}", whereas the real SDK passes the
                    // push's own extra parameters.
                    OnNotification(context, title, content, new System.Collections.Generic.Dictionary<string, string>());
                    break;
                case NotificationOpenedAction:
                    OnNotificationOpened(context, title, content, "{}");
                    break;
                case NotificationRemovedAction:
                    OnNotificationRemoved(context, id);
                    break;
            }
        }

        protected abstract void OnMessage(Context context, CPushMessage message);

        protected abstract void OnNotification(Context context, string title, string summary, System.Collections.Generic.IDictionary<string, string> extraMap);

        protected virtual void OnNotificationOpened(Context context, string title, string summary, string extraMap)
        {
        }

        protected virtual void OnNotificationClickedWithNoAction(Context context, string title, string summary, string extraMap)
        {
        }

        protected virtual void OnNotificationRemoved(Context context, string messageId)
        {
        }

        protected virtual void OnNotificationReceivedInApp(Context context, string title, string summary,
            System.Collections.Generic.IDictionary<string, string> extraMap, int openType, string openActivity, string openUrl)
        {
        }
    }
}

namespace Com.Alibaba.Sdk.Android.Push.Notification
{
    public class CPushMessage : Java.Lang.Object
    {
        public string MessageId { get; set; }
        public string AppId { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
    }
}

namespace Com.Alibaba.Sdk.Android.Push.Noonesdk
{
    using Com.Alibaba.Sdk.Android.Push;

    public static class PushServiceFactory
    {
        static CloudPushServiceImpl service = new CloudPushServiceImpl();

        public static void Init(Context context)
        {
            service.Context = context;
        }

        public static ICloudPushService CloudPushService => service;

        /// <summary>The account bound to this device, or null.</summary>
        public static string BoundAccount => service.Account;

        /// <summary>Forgets the registration and the bound account, as a fresh install does.</summary>
        public static void Reset()
        {
            service = new CloudPushServiceImpl();
        }

        /// <summary>
        /// A push sent to this device: a message (or, with asNotification, a notification) is
        /// broadcast to the app's MessageReceiver on the main thread. Nothing arrives before the
        /// device registers.
        /// </summary>
        public static bool SendToDevice(string title, string content, bool asNotification = false)
        {
            if (service.DeviceId == null || service.Context == null)
                return false;
            var receiverType = service.Context.GetType().Assembly.GetTypes()
                .FirstOrDefault(t => typeof(MessageReceiver).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(BroadcastReceiverAttribute), false));
            if (receiverType == null)
                return false;
            var intent = new Intent(asNotification ? MessageReceiver.NotificationAction : MessageReceiver.MessageAction)
                .PutExtra("msgId", Guid.NewGuid().ToString("N"))
                .PutExtra("title", title)
                .PutExtra("content", content);
            new Handler(Looper.MainLooper).Post(() => ((BroadcastReceiver)Activator.CreateInstance(receiverType)).OnReceive(service.Context, intent));
            return true;
        }

        class CloudPushServiceImpl : ICloudPushService
        {
            public Context Context { get; set; }
            public string DeviceId { get; private set; }
            public string Account { get; private set; }

            public void Register(Context context, string appKey, string appSecret, ICommonCallback callback)
            {
                if (string.IsNullOrEmpty(appKey) || string.IsNullOrEmpty(appSecret))
                {
                    callback?.OnFailed("10001", "appKey or appSecret is empty");
                    return;
                }
                Context = context;
                // In this stub the device id is a random GUID made locally with no network call,
                // and later registrations keep the first one; the real SDK gets the id by
                // registering with its push service.
                DeviceId = DeviceId ?? Guid.NewGuid().ToString("N");
                callback?.OnSuccess(DeviceId);
            }

            public void BindAccount(string account, ICommonCallback callback)
            {
                if (DeviceId == null)
                {
                    callback?.OnFailed("10002", "the device is not registered");
                    return;
                }
                // Binding here only records the account in memory, unlike the real SDK, which
                // binds it on the push server.
                Account = account;
                callback?.OnSuccess(account);
            }

            public void UnbindAccount(ICommonCallback callback)
            {
                Account = null;
                callback?.OnSuccess("");
            }
        }
    }
}
