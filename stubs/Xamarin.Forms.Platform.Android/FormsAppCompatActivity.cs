// Stand-in for Xamarin.Forms on Android (no Android SDK can be had here): the activity that hosts
// the Forms app. It starts the app, tells the page the user sees that it appears and the one that
// goes that it disappears, shows the app's alerts and action sheets as Android dialogs, and makes
// the renderers the app registers for its own controls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity, MessageQueue.IIdleHandler
    {
        readonly ConditionalWeakTable<VisualElement, object> rendered = new ConditionalWeakTable<VisualElement, object>();
        List<Page> shown = new List<Page>();
        Application application;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        /// <summary>The pages the user sees, from the app's top page down to the innermost one.</summary>
        public IReadOnlyList<Page> ShownPages => shown;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        protected void LoadApplication(Application application)
        {
            this.application = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, args) =>
            {
                var builder = new AlertDialog.Builder(this).SetTitle(args.Title).SetMessage(args.Message);
                if (args.Accept != null)
                    builder.SetPositiveButton(args.Accept, (s, e) => args.SetResult(true));
                builder.SetNegativeButton(args.Cancel, (s, e) => args.SetResult(false));
                builder.Show();
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, args) =>
            {
                var builder = new AlertDialog.Builder(this).SetTitle(args.Title);
                foreach (var button in args.Buttons ?? Enumerable.Empty<string>())
                    builder.SetPositiveButton(button, (s, e) => args.SetResult(button));
                if (args.Destruction != null)
                    builder.SetPositiveButton(args.Destruction, (s, e) => args.SetResult(args.Destruction));
                if (args.Cancel != null)
                    builder.SetNegativeButton(args.Cancel, (s, e) => args.SetResult(args.Cancel));
                builder.Show();
            });
            Looper.MyQueue()?.AddIdleHandler(this);
            application.SendStart();
            SyncShownPages();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application != null)
                application.SendResume();
        }

        /// <summary>The back key: the app's pages go back first; with nowhere to go back, the activity's own back action runs.</summary>
        public override void OnBackPressed()
        {
            var top = application?.MainPage?.Navigation.ModalStack.LastOrDefault();
            if (top != null)
            {
                if (!top.SendBackButtonPressed())
                    application.MainPage.Navigation.PopModalAsync();
                return;
            }
            if (application?.MainPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }

        bool MessageQueue.IIdleHandler.QueueIdle()
        {
            if (IsFinishing)
                return false;
            SyncShownPages();
            return true;
        }

        /// <summary>Sends Disappearing to the pages no longer shown and Appearing to those now shown.</summary>
        void SyncShownPages()
        {
            var now = new List<Page>();
            Page page = application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? application?.MainPage;
            while (page != null)
            {
                now.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }
            var gone = shown.Where(p => !now.Contains(p)).Reverse().ToList();
            var come = now.Where(p => !shown.Contains(p)).ToList();
            shown = now;
            foreach (var p in gone)
                p.SendDisappearing();
            foreach (var p in come)
            {
                // A page on screen has its platform, so its alerts show at once.
                p.IsPlatformEnabled = true;
                p.SendAppearing();
                Render(p);
            }
        }

        /// <summary>Makes, once for each element, the renderer the app registers for it.</summary>
        void Render(Element element)
        {
            if (element is VisualElement visual && !rendered.TryGetValue(visual, out _))
            {
                var type = Registrar.Registered.GetHandlerType(visual.GetType());
                if (type != null && type.Assembly != typeof(FormsAppCompatActivity).Assembly && typeof(IVisualElementRenderer).IsAssignableFrom(type))
                {
                    rendered.Add(visual, null);
                    try
                    {
                        var renderer = (IVisualElementRenderer)Activator.CreateInstance(type, this);
                        renderer.SetElement(visual);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Renderer {0} failed: {1}", type, ex);
                    }
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                Render(child);
        }
    }
}
