/*
 * Checks the first start of the app with no saved sign-in: the run must reach the login page, and
 * that page's labels must include the name and password texts that the app's resource loader gives
 * for its current culture. Android's top activity must also be the app's main activity.
 * Descendants walks an element's logical children depth first, each child before its own children,
 * and the dialog helpers reuse it.
 */
using System.Linq;
using LorreNor.Resx;
using LorreNor.View;
using Xamarin.Forms;
using Xunit;

namespace LorreNor.Tests
{
    [Collection("app")]
    public class AndroidStartTests
    {
        readonly ServerFixture server;

        public AndroidStartTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void StartingWithoutSavedSignInShowsTheLoginPage()
        {
            using var run = AppRun.Start(server);
            var page = run.WaitForPage<LoginPage>();
            var texts = run.Phone.Run(() => Descendants(page).OfType<Label>().Select(l => l.Text).ToList());
            var culture = run.Phone.Run(() => App.ResLoader.GetCultureInfo());
            Assert.Contains(AppResources.ResourceManager.GetString("app_login_name", culture), texts);
            Assert.Contains(AppResources.ResourceManager.GetString("app_login_password", culture), texts);
            Assert.Equal(typeof(LorreNor.Droid.MainActivity), run.Phone.Run(() => Android.StandIn.AndroidSystem.TopActivity?.GetType()));
        }

        internal static System.Collections.Generic.IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var inner in Descendants(child))
                    yield return inner;
            }
        }
    }
}
