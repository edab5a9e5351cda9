// Stand-in for Xamarin.Forms on Android (no Android SDK can be had here): the renderer base
// classes the app's renderers derive from. A renderer is an Android view that gets its Forms
// element through SetElement and makes its native control in OnElementChanged.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Support.Design.Internal;
using Android.Widget;

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        void SetElement(VisualElement element);
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color)
        {
            return global::Android.Graphics.Color.Argb((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
        }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        public TElement Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null)
                old.PropertyChanged -= OnElementPropertyChanged;
            Element = (TElement)element;
            if (Element != null)
                Element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            Control = control;
            AddView(control);
        }
    }

    public class EntryRenderer : ViewRenderer<Entry, EditText>
    {
        public EntryRenderer(Context context) : base(context)
        {
        }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use EntryRenderer(Context) instead.")]
        public EntryRenderer() : base(Forms.Context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new EditText(Context));
            // Text is copied only when the element changes. Xamarin.Forms' EntryRenderer also
            // follows later Text changes and passes the user's typing back to the element; this
            // stub does neither.
            if (Control != null && e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
    {
        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new EditText(Context) { Text = e.NewElement.Date.ToString(e.NewElement.Format) });
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new global::Android.Widget.Button(Context) { Text = e.NewElement.Text });
        }
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (Control == null && e.NewElement != null)
                SetNativeControl(new TextView(Context) { Text = e.NewElement.Text });
        }
    }

    /// <summary>
    /// Draws nothing here. Xamarin.Forms' FrameRenderer paints the frame's background, corners and
    /// shadow.
    /// </summary>
    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(Context context) : base(context)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>The tabs' page with its bottom bar: one item view per tab, the current one checked.</summary>
    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context)
        {
        }

        public global::Android.Views.ViewGroup ViewGroup { get; private set; }

        /// <summary>
        /// Items here carry no title or icon, and the checked item is set only once. Xamarin.Forms
        /// shows each child's title and follows later CurrentPage changes.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            var bar = new BottomNavigationMenuView(Context);
            foreach (var page in e.NewElement.Children)
                bar.AddView(new BottomNavigationItemView(Context) { ItemData = new global::Android.Support.V7.View.Menu.MenuItemImpl { IsChecked = page == e.NewElement.CurrentPage } });
            ViewGroup = new global::Android.Views.ViewGroup(Context);
            ViewGroup.AddView(bar);
            AddView(ViewGroup);
        }
    }
}
