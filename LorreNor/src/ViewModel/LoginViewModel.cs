/*
 * Backs the login screen: it holds the entered name and password, checks them, sends them to the
 * user client and reports the outcome through the callback delegates the page assigns.
 * SubmitCommand runs OnSubmit. OnSubmit locks the inputs around the request and records the
 * returned user and token on success. Its finally block unlocks the inputs and raises LoginFailed
 * unless the login went through. SwitchLanguageCommand toggles the UI culture between English and
 * Chinese and stores the choice in the app settings.
 */
using NorvaTra.Query;
using LorreNor.Model;
using Plugin.XControlLib;
using Plugin.XControlLib.Helper;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using Xamarin.Forms;
using Plugin.Settings;
using System.Threading.Tasks;
namespace LorreNor.ViewModel
{
    public class LoginViewModel : BaseViewModel
    {

        public Action LoginSuccess; //登录成功回调
        public Action LoginFailed;//登录失败回调
        public Action<String> DisplayInvalidPrompt; //显示不合法的原因
        /// <summary>
        /// Called with true just before the server request and with false in the finally block of
        /// OnSubmit.
        /// </summary>
        public Action<bool> LockInputUI;//加锁不允许在处理时更改输入框的值

        public String loginName;
        public String LoginName
        {
            set
            {
                loginName = value;
                OnPropertyChanged("LoginName");
            }
            get { return loginName; }
        }
        private String password;
        public String Password
        {
            set
            {
                password = value;
                OnPropertyChanged("Password");
            }
            get { return password; }
        }

        public ICommand SubmitCommand { get; protected set; }
        public ICommand SwitchLanguageCommand { get; protected set; }

        public LoginViewModel()
        {
            SubmitCommand = new Command(OnSubmit);
            SwitchLanguageCommand = new Command(OnSwitchLanguage);
        }
        //异步的方式
        public async Task OnSubmitAsync()
        {
            await System.Threading.Tasks.Task.Run(() =>
            {
                OnSubmit();
            });
        }
        //切换语言
        public void OnSwitchLanguage()
        {
            // Only the exact culture name "en" counts as English; any other name, such as "zh" or
            // "en-US", switches to "en".
            if (App.ResLoader.GetCultureInfo().Name == "en")
            {
                App.ResLoader.SetCultureInfo(new CultureInfo("zh"));
                App.AppSettings.AddOrUpdateValue("CurLanguage", "zh");
            }
            else
            {
                App.ResLoader.SetCultureInfo(new CultureInfo("en"));
                App.AppSettings.AddOrUpdateValue("CurLanguage", "en");
            }
        }
        //提交登录信息
        public async void OnSubmit()
        {         
            var loginOk = false;
            try
            {

                // These early returns sit inside the try, so the finally block still runs: the
                // inputs are unlocked and LoginFailed is raised even when nothing was sent.
                if (String.IsNullOrEmpty(loginName) || String.IsNullOrEmpty(password))
                {
                    DisplayInvalidPrompt(App.ResLoader["app_login_username_pwd_not_empty"].Value);
                    return;
                }
                if (!GlobalHelper.IsNetworkOk())
                {
                   // The network toast is posted to the main thread, since OnSubmit may run off it
                   // when OnSubmitAsync calls it through Task.Run.
                   Device.BeginInvokeOnMainThread(() =>
                  {
                      GlobalHelper.ShowToast(App.ResLoader["app_login_network_not_ready"].Value);
                  });
                   return;
                }
                // Locking happens only after both checks pass, just before the awaited request.
                if(LockInputUI!=null)
                {
                    LockInputUI(true);
                }
                ResponseMessage<LorreNor.Model.UserTokenResponse> response = await AbstractContent.Current.userClient.Login(loginName, password);
                // A null response shows no prompt; loginOk stays false, so the finally block
                // reports the failure through LoginFailed. A response that is not ok shows the
                // localized failure text followed by the server's message.
                if( response!=null)
                {
                    if(response.IsOk())
                    {
                        loginOk = true;
                        //成功登录
                        var user = response.result.userInfo;
                        // Copies the server's user fields and the token into the UserData stored
                        // for this login name.
                        var userData = new UserData() { Id = user.id, LoginName = user.loginName, UserName = user.userName, UserClassID = user.userClassID, UserClassPath = user.classTree, Token = response.result.token,MobileNo=user.mobileNo,EmailAddr=user.emailAddr };
                        AbstractContent.Current.SetLoginInfo(loginName, userData);

                        // IsLoggedIn follows the recorded login, whether or not a LoginSuccess
                        // handler is attached.
                        App.IsLoggedIn = true;
                        if (LoginSuccess != null)
                        {
                            LoginSuccess();
                        }
                            
                    }else
                    {
                        //提示未能登录提示消息

                        DisplayInvalidPrompt(App.ResLoader["app_login_callfailed_msg"].Value+response.message);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged; LoginFailed still follows in finally unless loginOk
                // was already set before the exception.
                Console.WriteLine(ex.ToString());
            }finally
            {
                if(LockInputUI!=null)
                {
                    LockInputUI(false);
                }
                if(!loginOk && LoginFailed != null)
                {
                    LoginFailed();
                }
            }
        }        
    }
}
