// Stand-in for the Plugin.InputKit package (not served here): check boxes, radio buttons and a
// dropdown built from Forms views. They keep their check state and selection and raise their
// events when these change; a tap on them does what a tap does on the phone.
using System;
using System.Collections;
using System.Linq;
using Plugin.InputKit.Shared.Utils;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared
{
    public enum LabelPosition
    {
        After,
        Before,
    }
}

namespace Plugin.InputKit.Shared.Validations
{
    public interface IValidation
    {
        bool Validate(object value);
    }
}

namespace Plugin.InputKit.Shared.Utils
{
    public class SelectedItemChangedArgs : EventArgs
    {
        public SelectedItemChangedArgs(object newItem, int newItemIndex)
        {
            NewItem = newItem;
            NewItemIndex = newItemIndex;
        }

        public object NewItem { get; }
        public int NewItemIndex { get; }
    }
}

namespace Plugin.InputKit.Shared.Controls
{
    /// <summary>A box and its text; a tap turns the check on or off.</summary>
    public class CheckBox : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).Changed());
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CheckBox), "",
            propertyChanged: (b, o, n) => ((CheckBox)b).label.Text = (string)n);

        readonly Label box = new Label { Text = "☐" };
        readonly Label label = new Label();

        public CheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(box);
            Children.Add(label);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => IsChecked = !IsChecked;
            GestureRecognizers.Add(tap);
        }

        public event EventHandler CheckChanged;

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor { get { return label.TextColor; } set { label.TextColor = value; } }
        public double TextFontSize { get { return label.FontSize; } set { label.FontSize = value; } }
        public Color BorderColor { get; set; }
        public Color Color { get; set; }

        void Changed()
        {
            box.Text = IsChecked ? "☑" : "☐";
            CheckChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A circle and its text; a tap checks it and unchecks the others of its group.</summary>
    public class RadioButton : StackLayout
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false,
            propertyChanged: (b, o, n) => ((RadioButton)b).circle.Text = (bool)n ? "◉" : "○");
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButton), "",
            propertyChanged: (b, o, n) => ((RadioButton)b).label.Text = (string)n);

        readonly Label circle = new Label { Text = "○" };
        readonly Label label = new Label();

        public RadioButton()
        {
            Orientation = StackOrientation.Horizontal;
            Children.Add(circle);
            Children.Add(label);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) =>
            {
                if (Parent is RadioButtonGroupView group)
                    group.SelectedIndex = group.Buttons.ToList().IndexOf(this);
                else
                    IsChecked = true;
            };
            GestureRecognizers.Add(tap);
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public object Value { get; set; }
        public Color TextColor { get { return label.TextColor; } set { label.TextColor = value; } }
        public double TextFontSize { get { return label.FontSize; } set { label.FontSize = value; } }
        public Color CircleColor { get; set; }
        public Color Color { get; set; }
    }

    /// <summary>Radio buttons of which one at most is checked; SelectedIndex is the checked one, or -1.</summary>
    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadioButtonGroupView), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).Select((int)n));

        public RadioButtonGroupView()
        {
            ChildAdded += (s, e) => Select(SelectedIndex, false);
        }

        public event EventHandler SelectedItemChanged;

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        internal System.Collections.Generic.IEnumerable<RadioButton> Buttons => Children.OfType<RadioButton>();

        void Select(int index, bool raise = true)
        {
            int i = 0;
            foreach (var button in Buttons)
                button.IsChecked = i++ == index;
            if (raise)
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Shows the chosen item, or its placeholder; a tap offers the items to choose from.</summary>
    public class Dropdown : StackLayout
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Dropdown), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Dropdown)b).Changed());

        readonly Label text = new Label();
        string placeholder = "";

        public Dropdown()
        {
            Children.Add(text);
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                var items = (ItemsSource ?? new object[0]).Cast<object>().Select(i => i?.ToString()).ToArray();
                var page = Application.Current?.MainPage;
                if (page == null || items.Length == 0)
                    return;
                var choice = await page.DisplayActionSheet(string.IsNullOrEmpty(Title) ? Placeholder : Title, "Cancel", null, items);
                int index = Array.IndexOf(items, choice);
                if (index >= 0)
                    SelectedItem = ItemsSource.Cast<object>().ElementAt(index);
            };
            GestureRecognizers.Add(tap);
        }

        public event EventHandler<SelectedItemChangedArgs> SelectedItemChanged;

        public IList ItemsSource { get; set; }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public string Placeholder
        {
            get { return placeholder; }
            set { placeholder = value; Changed(false); }
        }

        public string Title { get; set; }
        public double TitleFontSize { get; set; }
        public double FontSize { get { return text.FontSize; } set { text.FontSize = value; } }
        public Color BorderColor { get; set; }
        public Color AnnotationColor { get; set; }

        void Changed(bool raise = true)
        {
            text.Text = SelectedItem?.ToString() ?? Placeholder;
            if (raise)
            {
                int index = ItemsSource == null ? -1 : ItemsSource.IndexOf(SelectedItem);
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedArgs(SelectedItem, index));
            }
        }
    }
}
