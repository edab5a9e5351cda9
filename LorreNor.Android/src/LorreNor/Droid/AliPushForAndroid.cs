/*
 * Lets shared code bind and unbind the device's push account. The class is registered with the
 * Xamarin.Forms DependencyService as the IAliPushInterface implementation, and each call is
 * forwarded to the push SDK's CloudPushService with one of this class's CallbackImp objects. Each
 * CallbackImp carries a label read from App.ResLoader, so a failure toast names the operation that
 * failed.
 */
using Android.OS;
using Android.Widget;
using Com.Alibaba.Sdk.Android.Push.Noonesdk;
using Plugin.XControlLib.Helper;
using LorreNor.Interface;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(LorreNor.Droid.AliPushForAndroid))]
namespace LorreNor.Droid
{
    class AliPushForAndroid : IAliPushInterface
    {
        /// <summary>
        /// These initializers run when the class is constructed, so App.ResLoader must already hold
        /// these keys by then.
        /// </summary>
        CallbackImp impBinding = new CallbackImp(App.ResLoader["app_bind_message"].Value);
        CallbackImp impUnbinding = new CallbackImp(App.ResLoader["app_bind_message_un"].Value);
        CallbackImp impRegister = new CallbackImp(App.ResLoader["app_bind_register"].Value);

        public void BindAccount(string loginName)
        {
            accountName = loginName;
            PushServiceFactory.CloudPushService.BindAccount(accountName, impBinding);
        }

        private string accountName = "";

        public void Init()
        {
        }

        System.Action RegisterSuccessAction = null;

        public void UnbindAccount()
        {
            PushServiceFactory.CloudPushService.UnbindAccount(impUnbinding);
        }
    }

    public class CallbackImp : Java.Lang.Object, Com.Alibaba.Sdk.Android.Push.ICommonCallback
    {
        private string callbackName = "";
        public Action SuccessAction;

        public bool CallRegisterAccount = false;

        public CallbackImp(string name)
        {
            callbackName = name;
        }

        /// <summary>
        /// The label comes first, then the two failure strings from the SDK; the same text goes to
        /// a toast and to the console.
        /// </summary>
        public void OnFailed(string p0, string p1)
        {
            var s = string.Format("{0} {1} {2}", callbackName, p0, p1);
            GlobalHelper.ShowToast(s);
            Console.WriteLine("Android call AliPush failed. Callback Name: {0}, p0:{1}, p1:{2}",
                callbackName, p0, p1);
        }

        public void OnSuccess(string p0)
        {
            Console.WriteLine("Android successfully. Callback Name: {0} p0:  {1}", callbackName, p0);
            // SuccessAction is optional; when it is unset, a success is only logged.
            if (SuccessAction != null)
                SuccessAction();
        }
    }

}
