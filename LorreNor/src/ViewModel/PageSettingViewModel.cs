/*
 * Exposes the signed-in user's details and the app's version state to the settings page, reading
 * every value from the shared GlobalContent.Current. Only RemoteVersion can be set; setting it
 * also writes the shared remote version and raises change notifications for VersionString and
 * VersionStringColor, which derive from it.
 */
using NorvaTra.Query;
using LorreNor.Model;
using System;
using Plugin.XControlLib;
using Plugin.XControlLib.Helper;
using Xamarin.Forms;
namespace LorreNor.ViewModel
{
    class PageSettingViewModel : BaseViewModel
    {
        public string UserName
        {
            get
            {
                return GlobalContent.Current.CurrentUser.UserName;
            }
        }

        public string LoginName
        { 
            get
            {
                return GlobalContent.Current.CurrentUser.LoginName;
            }
        }

        public string DepartName
        {
            get
            {
                // Drops leading backslashes from the class path, e.g. \Sales\East becomes
                // Sales\East.
                return GlobalContent.Current.CurrentUser.UserClassPath.TrimStart('\\');
            }
        }

        public string MobileNo
        {
            get
            {
                return GlobalContent.Current.CurrentUser.MobileNo;
            }
        }
        public string EmailAddr
        {
            get
            {
                return GlobalContent.Current.CurrentUser.EmailAddr;
            }
        }
        private string _remoteVersion;
        public string RemoteVersion{
            get {
                // Until a non-empty value is set here, the getter falls back to the shared remote
                // version.
                if(String.IsNullOrEmpty(_remoteVersion))
                {
                    return GlobalContent.Current.RemoteVer;
                }
                return _remoteVersion;
            }
            set {
                SetObservableProperty(ref _remoteVersion, value);
                GlobalContent.Current.RemoteVer = value;
                OnPropertyChanged("VersionString");
                OnPropertyChanged("VersionStringColor");
            }
        }

        public string CurrentVersion {
            get {
                return GlobalContent.Current.CurrentVer;
            }
        }

        public string VersionString {
            get
            {
                // E.g. current 1.2 and remote 1.3 give "1.2(1.3)".
                return $"{CurrentVersion}({RemoteVersion})";
               
            }
        }
        public Color VersionStringColor {
            get
            {
                // CanUpdate is read from shared state, not worked out here from the two versions,
                // so the color follows whatever sets that flag.
                if (GlobalContent.Current.CanUpdate)
                {
                    return Color.Green;
                }
                return Color.Gray;
            }
        }
    }
}
