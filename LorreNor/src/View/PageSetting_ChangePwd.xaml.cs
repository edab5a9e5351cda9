/*
 * Lets the user change their password. The submit handler checks the three entry fields, sends the
 * old and new password through the shared user client, and saves the new password in app settings
 * only when the server accepts it. Every outcome is reported as a localized toast.
 */
using System;

using NorvaTra.Query;
using Plugin.XControlLib.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorreNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageSetting_ChangePwd : ContentPage
    {
        public PageSetting_ChangePwd()
        {
            InitializeComponent();
        }

        async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Disabling the button stops a second submit while the request is awaited. The
                // finally block re-enables it on every path, including the validation returns
                // below.
                btnSubmit.IsEnabled = false;
                string oldPwd = this.txtOldPwd.Text;
                string newPwd1 = this.txtNewPwd1.Text;
                string newPwd2 = this.txtNewPwd2.Text;

                if (string.IsNullOrEmpty(oldPwd))
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_setting_chgpwd_old_not_empty"].Value);
                    return;
                }
                if (string.IsNullOrEmpty(newPwd1))
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_setting_chgpwd_new_not_empty"].Value);
                    return;
                }
                // newPwd1 is known to be non-empty here, so calling Equals on it is safe. A null
                // newPwd2 compares unequal and shows the mismatch toast.
                if (!newPwd1.Equals(newPwd2))
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_setting_chgpwd_newpwd_not_match"].Value);
                    return;
                }

                ResponseMessage rsp = await GlobalContent.Current.userClient.ChangePwd(oldPwd, newPwd1);
                if (rsp != null)
                {
                    if (rsp.IsOk())
                    {
                        // The saved password changes only after the server reports success, so a
                        // failed change leaves the stored credential as it was.
                        App.AppSettings.AddOrUpdateValue("Password", newPwd1);
                        GlobalHelper.ShowToast(App.ResLoader["app_setting_chgpwd_ok"].Value);
                    }
                    else
                    {
                        // The server's message is appended to the failure text.
                        GlobalHelper.ShowToast(App.ResLoader["app_setting_chgpwd_failed"].Value + rsp.message);
                    }
                }
                else
                {
                    GlobalHelper.ShowToast(App.ResLoader["app_setting_chgpwd_return_null"].Value);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the request are reported the same way, with the exception
                // message appended.
                GlobalHelper.ShowToast(App.ResLoader["app_setting_chgpwd_failed"].Value + ex.Message);
            }
            finally
            {
                btnSubmit.IsEnabled = true;
            }
        }
    }
}
