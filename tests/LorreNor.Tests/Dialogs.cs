/*
 * Drives the selection dialogs that a page's MyTagControl opens. Open clicks the control's one
 * Button and waits until a single visible dialog of the wanted type is found among the page's
 * descendants. Each Choose method then picks inside that dialog and presses its OK button, which
 * is found by the app's own "app_public_ok" text. Every touch of the views goes through
 * run.Phone.Run, and each wait goes through Phone.WaitUntil, which fails the test with a message
 * if its condition never holds.
 */
using System.Linq;
using LorreNor.View;
using Plugin.XControlLib.UI;
using Xamarin.Forms;
using Xunit;

namespace LorreNor.Tests
{
    /// <summary>What a user does with the selection dialogs the tag controls open.</summary>
    static class Dialogs
    {
        /// <summary>
        /// Hidden dialogs are ignored, and null means none is shown yet. SingleOrDefault throws if
        /// two visible dialogs of the type are found, so a dialog left open by an earlier pick
        /// fails the test.
        /// </summary>
        static T Shown<T>(AppRun run, Page page) where T : Xamarin.Forms.View => run.Phone.Run(() => AndroidStartTests.Descendants(page).OfType<T>().SingleOrDefault(d => d.IsVisible));

        /// <summary>
        /// Fires only the first tap recognizer, and throws if the view has none.
        /// </summary>
        static void Tap(Xamarin.Forms.View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        static void Ok(Xamarin.Forms.View dialog) => AndroidStartTests.Descendants(dialog).OfType<MyButton>().First(b => b.Text == AppRun.Text("app_public_ok")).SendClicked();

        /// <summary>Taps the tag control's add button; the dialog it opens is returned.</summary>
        public static T Open<T>(AppRun run, Page page, string tags) where T : Xamarin.Forms.View
        {
            // Single throws unless the tag control holds exactly one Button among its direct
            // children.
            run.Phone.Run(() => page.FindByName<MyTagControl>(tags).Children.OfType<Button>().Single().SendClicked());
            Assert.True(run.Phone.WaitUntil(() => Shown<T>(run, page) != null), $"{typeof(T).Name} does not open");
            return Shown<T>(run, page);
        }

        public static void ChooseOption(AppRun run, Page page, string tags, string text)
        {
            var dialog = Open<DlgSelectOptions>(run, page, tags);
            run.Phone.Run(() =>
            {
                Tap(AndroidStartTests.Descendants(dialog).OfType<Plugin.InputKit.Shared.Controls.RadioButton>().Single(r => r.Text == text));
                Ok(dialog);
            });
        }

        /// <summary>Searches the class tree for the keyword and picks the class of that name.</summary>
        public static void ChooseClass(AppRun run, Page page, string tags, string keyword, string className)
        {
            var dialog = Open<DlgSelectUserClassView>(run, page, tags);
            var entry = run.Phone.Run(() => AndroidStartTests.Descendants(dialog).OfType<MyEntry>().Single());
            // Waits until the search entry is enabled and at least one label with a gesture
            // recognizer is listed, so the keyword is not typed before the tree has filled in.
            Assert.True(run.Phone.WaitUntil(() => entry.IsEnabled && AndroidStartTests.Descendants(dialog).OfType<Label>().Any(l => l.GestureRecognizers.Count > 0)));
            run.Phone.Run(() =>
            {
                entry.Text = keyword;
                entry.SendCompleted();
                // Only labels with a gesture recognizer count as choices; the first one whose text
                // matches the class name exactly is tapped.
                Tap(AndroidStartTests.Descendants(dialog).OfType<Label>().First(l => l.Text == className && l.GestureRecognizers.Count > 0));
                Ok(dialog);
            });
        }

        /// <summary>Picks the region of each level in turn in the address dialog's dropdowns.</summary>
        public static void ChooseAddress(AppRun run, Page page, string tags, params string[] names)
        {
            var dialog = Open<DlgSelectAddress>(run, page, tags);
            for (int level = 0; level < names.Length; level++)
            {
                // Dropdowns are taken in tree order, with names[0] for the first one. Each list
                // opens as an Android dialog, and the button whose text is the region's name is
                // clicked. The wait below confirms the dropdown holds that name before the next
                // level starts.
                var dropdown = run.Phone.Run(() => AndroidStartTests.Descendants(dialog).OfType<Plugin.InputKit.Shared.Controls.Dropdown>().ElementAt(level));
                run.Phone.Run(() => Tap(dropdown));
                var list = run.WaitForDialog();
                run.Phone.Run(() => list.Click(list.ButtonTexts.IndexOf(names[level])));
                Assert.True(run.Phone.WaitUntil(() => (string)dropdown.SelectedItem == names[level]));
            }
            run.Phone.Run(() => Ok(dialog));
        }
    }
}
