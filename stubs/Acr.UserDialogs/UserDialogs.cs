// Stand-in for the Acr.UserDialogs package (not served here): toasts, confirmations and loading
// notes shown as Android toasts and dialogs on the top activity, as the package does on Android.
// A confirmation's answer reaches OnAction when the user taps one of its buttons.
using System;
using Android.App;
using Android.Widget;

namespace Acr.UserDialogs
{
    public class ConfirmConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "Ok";
        public string CancelText { get; set; } = "Cancel";
        public Action<bool> OnAction { get; set; }
    }

    public interface IUserDialogs
    {
        void Toast(string message);
        IDisposable Confirm(ConfirmConfig config);
        void ShowLoading(string title);
        void HideLoading();
    }

    public static class UserDialogs
    {
        static Func<Activity> topActivity;

        public static IUserDialogs Instance { get; } = new AndroidUserDialogs();

        public static void Init(Func<Activity> topActivityFactory)
        {
            topActivity = topActivityFactory;
        }

        class AndroidUserDialogs : IUserDialogs
        {
            ProgressDialog loading;

            /// <summary>
            /// Without Init, this stub falls back to the application context, while the real
            /// package's Instance on Android throws until Init has been called.
            /// </summary>
            static Android.Content.Context Context => topActivity?.Invoke() ?? Application.Context;

            public void Toast(string message)
            {
                Android.Widget.Toast.MakeText(Context, message, ToastLength.Short).Show();
            }

            public IDisposable Confirm(ConfirmConfig config)
            {
                var dialog = new AlertDialog.Builder(Context)
                    .SetTitle(config.Title)
                    .SetMessage(config.Message)
                    .SetPositiveButton(config.OkText, (s, e) => config.OnAction?.Invoke(true))
                    .SetNegativeButton(config.CancelText, (s, e) => config.OnAction?.Invoke(false))
                    .Show();
                return new Closer(dialog);
            }

            public void ShowLoading(string title)
            {
                HideLoading();
                loading = new ProgressDialog(Context);
                loading.SetMessage(title);
                loading.Show();
            }

            public void HideLoading()
            {
                loading?.Dismiss();
                loading = null;
            }
        }

        class Closer : IDisposable
        {
            readonly Dialog dialog;

            public Closer(Dialog dialog)
            {
                this.dialog = dialog;
            }

            public void Dispose()
            {
                if (dialog.IsShowing)
                    dialog.Dismiss();
            }
        }
    }
}
