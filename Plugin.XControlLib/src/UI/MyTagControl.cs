/*
 * Lays out a wrapping row of tag chips, one per TagItem in a BindingList, followed by an add
 * button. Setting the control's BindingContext to a BindingList<TagItem> adopts that list as Tags,
 * builds a view for each item and subscribes to ListChanged; after that, additions create views
 * and deletions or resets remove them. Each tag view carries its TagItem as BindingContext, which
 * is how removal finds it. A positive MaxItemLimit hides the add button once the tags reach the
 * limit. OnMeasure replaces the height with a row count estimated from the children's last
 * laid-out widths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Plugin.XControlLib.Interface;
using Xamarin.Forms;

namespace Plugin.XControlLib.UI
{
    /// <summary>
    /// Data for one tag, of which only Title is shown. Tag views are matched to items by reference,
    /// since TagItem does not override equality.
    /// </summary>
    public class TagItem
    {
        public string UUID { get; set; }
        public string Title { get; set; }
        public string Extra { get; set; }
    }
    public class MyTagControl : FlexLayout
    { 
        /// <summary>
        /// Writing Tags directly only stores the list. Views are built and ListChanged is
        /// subscribed only in OnBindingContextChanged, which assigns this property itself.
        /// </summary>
        public static readonly BindableProperty TagsProperty = BindableProperty.Create("Tags", typeof(BindingList<TagItem>), typeof(MyTagControl), null);
        public BindingList<TagItem> Tags{
            get
            {
                return (BindingList<TagItem>)GetValue(TagsProperty);
            }
            set
            {
                SetValue(TagsProperty, value);
            }
        }
        /// <summary>
        /// This is read when each tag is built and when the add button is restored, so changing it
        /// later leaves existing tag views with or without their remove target.
        /// </summary>
        public static readonly BindableProperty IsReadonlyProperty = BindableProperty.Create("IsReadonly", typeof(bool), typeof(MyTagControl), false);
        public bool IsReadonly{
            get
            {
                return (bool)GetValue(IsReadonlyProperty);
            }
            set
            {
                SetValue(IsReadonlyProperty, value);
            }
        }
        /// <summary>
        /// These colors and the item height are copied into each tag when CreateTag runs, so later
        /// changes affect only tags built afterwards.
        /// </summary>
        public static readonly BindableProperty TagBackgroundColorProperty = BindableProperty.Create("TagBackgroundColor", typeof(Color), typeof(MyTagControl), Color.Gray);
        public static readonly BindableProperty TagTextColorProperty = BindableProperty.Create("TagTextColor", typeof(Color), typeof(MyTagControl), Color.Gray);
        public static readonly BindableProperty ItemHeightRequestProperty = BindableProperty.Create("ItemHeightRequest", typeof(int), typeof(MyTagControl), 30);
        public Color TagBackgroundColor{
            get
            {
                return (Color)GetValue(TagBackgroundColorProperty);
            }
            set
            {
                SetValue(TagBackgroundColorProperty, value);
            }
        }
        public Color TagTextColor
        {
            get
            {
                return (Color)GetValue(TagTextColorProperty);
            }
            set
            {
                SetValue(TagTextColorProperty, value);
            }
        }
        public int ItemHeightRequest
        {
            get
            {
                return (int)GetValue(ItemHeightRequestProperty);
            }
            set
            {
                SetValue(ItemHeightRequestProperty, value);
            }
        }
        /// <summary>
        /// This is consulted only while the add button is built in the constructor, before any
        /// caller can set it, so it is false at that point.
        /// </summary>
        public bool HasBorder
        {
            get;set;
        }
        /// <summary>
        /// The limit counts tags; zero or negative (the constructor sets -1) means no limit. With a
        /// limit of 3, after the third tag there are 3 tags plus the button, 4 &gt; 3, so the
        /// button is removed.
        /// </summary>
        public int MaxItemLimit
        {
            get; set;
        }

        Button btnAdd;
        /// <summary>
        /// Invoked on each add button click when not null; the control itself adds nothing to Tags.
        /// </summary>
        public Action AddButtonClicked;
        Grid gridAddButton;
        /// <summary>
        /// These layout settings make children flow left to right and wrap into new rows.
        /// CreateAddButton runs last, so the button is the first child and, while no tags exist,
        /// the only one.
        /// </summary>
        public MyTagControl()
        {
            TagBackgroundColor = Color.FromHex("#46cbaa");
            TagTextColor = Color.White;
            ItemHeightRequest = 30;
            MaxItemLimit = -1;
            Direction = FlexDirection.Row;
            Wrap = FlexWrap.Wrap;
            FlowDirection = Xamarin.Forms.FlowDirection.LeftToRight;
            Margin = new Thickness(5, 5, 5, 5);
            JustifyContent = FlexJustify.Start;
            AlignItems = FlexAlignItems.Start;
            AlignContent = FlexAlignContent.Start;
            CreateAddButton();
        }
        public void CreateAddButton()
        {
            RelativeLayout grid = new RelativeLayout();
            grid.HeightRequest = this.ItemHeightRequest;
            grid.WidthRequest = 120;
            grid.Margin = new Thickness(0, 10, 2, 0);
            grid.BackgroundColor = Color.Transparent;
            // Sizes follow ItemHeightRequest at this moment: with 30, the corner radius is 15, the
            // width 30 / 1.5 = 20 and the height 30.
            btnAdd = new FontAwesomeButton(null)
            {
                Text = "\uf0fe",
                FontFamily = FontAwesomeUtils.GetFontFamily(),
                TextColor = Color.FromHex("#f7b500"),
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                CornerRadius = this.ItemHeightRequest / 2,
                WidthRequest = this.ItemHeightRequest / 1.5,
                HeightRequest = this.ItemHeightRequest,
                BorderWidth = 1,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10, 0, 0),
            };
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
            {
                btnAdd.FontFamily = FontAwesomeUtils.GetFontFamily();
            }
            if (!this.HasBorder)
            {
                btnAdd.BorderColor = Color.Transparent;
            }
            // The lambda reads AddButtonClicked on every click, so a handler assigned after
            // construction still fires.
            btnAdd.Clicked += (s, e) =>
            {
                if (AddButtonClicked != null)
                {
                    AddButtonClicked();
                }
            };

            this.Children.Add(btnAdd);
        }
        /// <summary>
        /// Builds one chip view for item and places it among the children. It needs an
        /// IMediaService registered with DependencyService to measure the title.
        /// </summary>
        public void CreateTag(TagItem item)
        {
            string title = item.Title;

            var boxFrame = new Frame()
            {
                BackgroundColor = this.TagBackgroundColor,
                CornerRadius = this.ItemHeightRequest / 2,
                HeightRequest = this.ItemHeightRequest,
                HasShadow = false,
                Margin = new Thickness(0,0,10, 0)
            };
           
            var labelTitle = new Label { Text = title, FontSize = 14, TextColor = TagTextColor, Margin = new Thickness(0, 7, 5, 5), BackgroundColor = Color.Transparent,
                IsEnabled = false};
            FontAwesomeIcon icon = new FontAwesomeIcon
            {
                Text = "\uf057",
                FontFamily = FontAwesomeUtils.GetFontFamily(),
                TextColor = Color.FromHex("#f7b500"),
                FontSize = 18,
                BackgroundColor = Color.Transparent,
                WidthRequest = 22,
                HeightRequest = 22,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0),
            };

            // Measures the title with the label's font so the chip width fits the text; no
            // FontFamily is set on the label, so its default is passed.
            var lbTitleSized = DependencyService.Get<IMediaService>().MeasureStringSize(title, labelTitle.FontFamily, labelTitle.FontSize);

            // The chip width leaves room for the rounded ends and the remove icon: a title 50 wide
            // with height 30 gives 50 + 30 + 10 = 90.
            double wMaxItem = lbTitleSized.Width + ItemHeightRequest + 10;

            var itemBody = new RelativeLayout() {
                HeightRequest = this.ItemHeightRequest,
                WidthRequest = wMaxItem,
                Margin = new Thickness(0, 2, 2, 0),
                BackgroundColor = Color.Transparent
            };

            // The frame fills the chip width and is shifted 8 down, so the remove icon at y 0
            // overlaps its top edge.
            itemBody.Children.Add(boxFrame, Constraint.Constant(0), Constraint.Constant(8), Constraint.Constant(wMaxItem), 
                Constraint.Constant(this.ItemHeightRequest));

            // The label starts half an item height in, 15 for a height of 30 by integer division,
            // which clears the rounded left end.
            itemBody.Children.Add(labelTitle, Constraint.Constant(this.ItemHeightRequest/2), Constraint.Constant(8), Constraint.Constant(lbTitleSized.Width + 10),
                Constraint.Constant(this.ItemHeightRequest));

            // Read-only tags get neither the remove icon nor its tap target.
            if (!IsReadonly)
            {

                BoxView boxCancel = new BoxView();

                // The icon sits 19 in from the chip's right edge, so for a chip 90 wide its x is
                // 71.
                itemBody.Children.Add(icon, Constraint.RelativeToParent((RelativeLayout p) => { return p.Width - 19; }), 
                    Constraint.Constant(0), Constraint.Constant(20), Constraint.Constant(20));

                // An invisible BoxView larger than the icon catches the taps: for width 90 and
                // height 30 it starts at x 55 and is 35 wide and 40 high.
                itemBody.Children.Add(boxCancel, Constraint.RelativeToParent((parent) => { return parent.Width - ItemHeightRequest - 5; }),
                    Constraint.Constant(0),
                    Constraint.Constant(this.ItemHeightRequest+5),
                    Constraint.Constant(this.ItemHeightRequest+10));
                var removeClickTapGestureRecogniser = new TapGestureRecognizer();
                // Removes only the bound item from Tags. The view is removed, and the add button
                // restored, by the ItemDeleted handler, which BindingList raises before Remove
                // returns, so the count below already excludes it.
                removeClickTapGestureRecogniser.Tapped += (s, e) =>
                {
                    TagItem btx = itemBody.BindingContext as TagItem;
                    if (btx != null)
                    {
                        Tags.Remove(btx);
                    }
                    // The IndexOf check keeps the button from being added twice if it is already
                    // present.
                    if (MaxItemLimit>0 && Children.Count <= MaxItemLimit && Children.IndexOf(btnAdd) < 0)
                    {
                        Children.Add(btnAdd);
                    }
                };
                boxCancel.GestureRecognizers.Add(removeClickTapGestureRecogniser);
                
            }

            // The item itself becomes the view's BindingContext, which the Reset and ItemDeleted
            // branches and the remove tap all rely on. Setting it explicitly also stops the
            // control's own BindingContext from flowing down to this view.
            itemBody.BindingContext = item;
            // Inserting before the last child keeps the add button at the end while it is present;
            // with no children, the view is simply appended.
            if(Children.Count > 0)
            {
                this.Children.Insert(this.Children.Count-1, itemBody);
            }
            else
            {
                this.Children.Add(itemBody);
            }
            
            // Reaching the limit hides the add button. Removing a tag adds it back.
            if (MaxItemLimit > 0 && Children.Count > MaxItemLimit)
            {
                Children.Remove(btnAdd);
            }
        }
        /// <summary>
        /// Keeps the base width but sets the height to rows × (ItemHeightRequest + 5). Rows are
        /// counted by walking the visible children's current Bounds widths and wrapping when the
        /// next child plus 10 would exceed this control's width.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            var result = base.OnMeasure(widthConstraint, heightConstraint);

            if (result.Request.Height > 0)
            {
                var totalChildWidth = 0d;
                var numRows = 1;
                // Before the first layout Bounds.Width is 0, so the estimate stays at one row.
                if (Bounds.Width > 0)
                {
                    
                    for (var n = 0; n < Children.Count; n++)
                    {
                        var child = Children[n];
                        if (child.IsVisible)
                        {
                            // With a width of 200 and children 90, 90 and 20: 100 fits, 190 fits
                            // and 210 does not, so a second row starts at 20, and the height is 2
                            // × 35 = 70 for an item height of 30.
                            if (totalChildWidth + child.Bounds.Width + 10 > Bounds.Width)
                            {
                                numRows++;
                                totalChildWidth = child.Bounds.Width;
                            }
                            else
                            {
                                totalChildWidth += child.Bounds.Width;
                            }
                        }
                    }
                }

                // Setting both Request and Minimum to the estimate keeps the parent from sizing
                // the control below that many rows.
                result.Request = new Size(result.Request.Width, numRows * (ItemHeightRequest + 5));
                result.Minimum = new Size(result.Request.Width, numRows * (ItemHeightRequest + 5));

            }

            return result;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingList<TagItem> itemLib = this.BindingContext as BindingList<TagItem>;
            if (itemLib != null)
            {
                // BindingList does not override Equals, so this compares references; rebinding the
                // same list only updates the button's visibility.
                if (Tags == null || !Tags.Equals(itemLib))
                {
                    if (Tags != null)
                    {
                        // The Reset handler removes the old tag views and leaves the caller's
                        // previous list as it is.
                        MyTagControl_Tags_ListChanged(Tags, new ListChangedEventArgs(ListChangedType.Reset, -1));
                        Tags.ListChanged -= MyTagControl_Tags_ListChanged;
                    }
                    // The handler indexes Tags rather than the sender, so Tags must hold this list
                    // before the subscription below.
                    Tags = itemLib;
                    foreach (var item in Tags)
                    {
                        CreateTag(item);
                    }
                    Tags.ListChanged += MyTagControl_Tags_ListChanged;
                }
                // Visibility follows IsReadonly only at this point; setting IsReadonly later does
                // not change it here.
                btnAdd.IsVisible = !IsReadonly;
            }
            else
            {
                // Any other context removes the current list's views and lets go of the list, which
                // stays as it is.
                if (Tags != null)
                {
                    MyTagControl_Tags_ListChanged(Tags, new ListChangedEventArgs(ListChangedType.Reset, -1));
                    Tags.ListChanged -= MyTagControl_Tags_ListChanged;
                    Tags = null;
                }
            }
        }

        /// <summary>
        /// Keeps the views in step with Tags. Only additions, resets and deletions are handled, so
        /// changed or moved items leave their views as they were built.
        /// </summary>
        private void MyTagControl_Tags_ListChanged(object sender, ListChangedEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("ImageBinaryFiles Item changed!");
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    // The view is built from the item at the new index but goes in before the last
                    // child, whatever that index is.
                    var newitem = Tags[e.NewIndex];
                    CreateTag(newitem);
                    break;
                case ListChangedType.Reset:
                    for (int i = 0; i < Children.Count; i++)
                    {
                        var child = Children[i];
                        // Tag views are recognised by their TagItem context. The add button
                        // inherits the control's context, which in the list case is the list
                        // itself, so it is kept.
                        if(child.BindingContext != null)
                        {
                            if(child.BindingContext is TagItem)
                            {
                                child.BindingContext = null;
                                Children.Remove(child);
                                // Re-checks the same index after a removal, since the next child
                                // has shifted into it.
                                i--;

                            }
                        }
                    }
                    // A reset restores the add button even if a limit had hidden it, unless the
                    // control is read-only.
                    if(Children.IndexOf(btnAdd) < 0)
                    {
                        if (!IsReadonly)
                        {
                            Children.Add(btnAdd);
                        }

                    }
                    break;
                case ListChangedType.ItemDeleted:
                    // ItemDeleted carries only an index into a list that no longer holds the item,
                    // so the view to drop is the one whose TagItem Tags no longer contains.
                    for (int j = 0; j < Children.Count; j++)
                    {
                        var child = Children[j];
                        if (child.BindingContext != null)
                        {
                            if(child.BindingContext is TagItem x)
                            {
                                if(Tags.IndexOf(x) < 0)
                                {
                                    child.BindingContext = null;
                                    Children.Remove(child);
                                    j--;

                                }
                            }
                        }
                    }
                    // After any deletion the button comes back whatever MaxItemLimit is, unless
                    // the control is read-only.
                    if (Children.IndexOf(btnAdd) < 0 && !IsReadonly)
                    {
                        Children.Add(btnAdd);
                    }
                    break;
            }

        }
    }
}
