/*
 * Holds the app-wide service context: the most recently constructed instance is reachable through
 * Current, and Init creates the user, tank, system, report and track clients plus a platform REST
 * client aimed at the API address read from persisted settings.
 */
namespace LorreNor
{
    public class GlobalContent : AbstractContent
    {
        /// <summary>
        /// Read once from persisted settings when the class is first used, falling back to the
        /// default address when no value is stored.
        /// </summary>
        public static string apiUri = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("ApiUri", "http://www.monitor-service.example:8085");
        public static string webUri = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("WebUri", "http://www.monitor-service.example:8086");

        public static string _apiUri = "http://www.monitor-service.example:8082";
        public static string _webUri = "http://www.monitor-service.example:80";
        public static string _apiUriEx = "http://www.monitor-service.example:8085";
        public static string _webUriEx = "http://www.monitor-service.example:8086";

        public GlobalContent() { Current = this; }
        public static GlobalContent Current
        {
            get;
            private set;
        }


        public void ResetContext(GlobalContent ctx)
        {
            Current = ctx;
        }

        public void SetRestClient(Plugin.XControlLib.Interface.IRestClient client)
        {
            restClient = client;
        }

        public void Init()
        {
            userClient = new Implement.UserInterfaceImp();
            tankClient = new Implement.TankInterfaceImp();
            sysClient = new Implement.SysInterfaceImp();
            reportClient = new Implement.ReportInterfaceImp();
            trackClient = new Implement.TrackInterfaceImp();
            restClient = Xamarin.Forms.DependencyService.Get<Plugin.XControlLib.IXControlLib>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance).GetRestClient();

            // Init replaces any client passed earlier to SetRestClient, so an override has to be
            // set after Init.
            restClient.SetHost(apiUri);
        }
    }
}
