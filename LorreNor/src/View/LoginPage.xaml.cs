/*
 * Runs the login screen by binding a LoginViewModel to the page, prefilled with the stored user
 * name, and reacting to its events. The view model raises events to show an error alert, to lock
 * or unlock input, and to report success. On success the page records login state in App and
 * replaces itself with the tab container.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorreNor.Resx;
using LorreNor.ViewModel;

namespace LorreNor.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        LoginViewModel vm;
        public LoginPage()
        {
            GlobalHelperEx.AddOperation($"LoginPage::constractor()");
            InitializeComponent();
            vm = new LoginViewModel();
            NavigationPage.SetHasNavigationBar(this, false);

            // An empty string is the default, so the name field starts blank when no "UserName" is
            // stored.
            vm.LoginName = App.AppSettings.GetValueOrDefault("UserName", "", null);
            vm.Password = "";

            this.BindingContext = vm;

            // These handlers are attached in the constructor, so they are in place before the user
            // can submit.
            vm.DisplayInvalidPrompt += (msg)
                => DisplayAlert(App.ResLoader["app_public_error"].Value, msg, "OK");

            vm.LoginSuccess += async () =>
            {
                App.IsLoggedIn = true;

                GlobalHelperEx.AddOperation($"LoginPage::LoginSuccess()");
                App.AppSettings.AddOrUpdateValue("UserName", vm.loginName, null);
                App.AppSettings.AddOrUpdateValue("Password", vm.Password, null);

                App.loginState = LoginState.LoginOk;
                App.loadFirst();

                var page = new PageTabContainer();
                // The tab container goes beneath this page and the pop removes the login page, so
                // Back cannot return to it.
                Navigation.InsertPageBefore(page, this);
                await Navigation.PopAsync();
            };

            vm.LockInputUI += (locked) =>
            {
                // A true value disables both text fields and the login button, and a false value
                // enables them again.
                txtPassword.IsEnabled = !locked;
                txtLoginName.IsEnabled = !locked;
                btnLogin.IsEnabled = !locked;
            };

            txtLoginName.Completed += (sender, e) => txtPassword.Focus();
            // Pressing Enter in the password field runs the same submit command as the button.
            txtPassword.Completed += (sender, e) => vm.SubmitCommand.Execute(null);

        }

        protected override void OnAppearing()
        {
            GlobalHelperEx.AddOperation($"LoginPage::OnAppearing()");
            base.OnAppearing();
        }

    }
}
