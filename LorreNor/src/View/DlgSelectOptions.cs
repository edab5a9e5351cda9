/*
 * Builds a centered overlay dialog with a title bar, a scrollable list of radio buttons made from
 * OptionItems, and OK/Cancel buttons. OK passes the Options entry at the selected radio index to
 * OnOkClicked, and Cancel calls OnCancelClicked; both hide the overlay first. The constructor
 * stores the title and options and then builds the whole view tree once, hidden until Show is
 * called. Static helpers turn a XamlItemGroup hierarchy into TreeViewNodes with folder or item
 * icons and expand-button templates whose glyph depends on each node's children and IsExpanded.
 */
using Adapt.PresentationSamples.Standard.Model;
using Plugin.InputKit.Shared.Controls;
using Plugin.XControlLib.UI;
using LorreNor.Model;
using LorreNor.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace LorreNor.View
{
    public class DlgSelectOptions : ContentView
    {
        ScrollView mScrollView;
        /// <summary>
        /// Called only when a radio button is selected, with the Options entry at that button's
        /// index.
        /// </summary>
        public Action<OptionItem> OnOkClicked = null;
        public Action OnCancelClicked = null;
        string _title;
        /// <summary>
        /// Radio buttons are added in the same order as Options, so SelectedIndex maps directly to
        /// an Options index.
        /// </summary>
        RadioButtonGroupView mOptionView;
        /// <summary>
        /// Read once, while the radio buttons are built; assigning a new list later leaves the
        /// buttons unchanged while OK still indexes into the new list.
        /// </summary>
        public IList<OptionItem> Options { get; set; }
        string PopedomName = "";
        /// <summary>
        /// The title and options must be stored before CreateDialog, because it reads _title and
        /// LoadData2UI iterates Options; a null options list throws in that foreach.
        /// </summary>
        public DlgSelectOptions(string title, IList<OptionItem> options)
        {
            Options = options;
            _title = title;
            CreateDialog();
        }

        /// <summary>
        /// Only toggles visibility; nothing is rebuilt, so the earlier radio selection stays.
        /// </summary>
        public void Show()
        {
            IsVisible = true;
        }

        public void Hide()
        {
            IsVisible = false;
        }

        private void CreateDialog()
        {
            var root = new AbsoluteLayout() { HeightRequest = 500, WidthRequest = 300 };
            // ARGB hex with alpha C0 (192 of 255), a translucent grey backdrop over whatever this
            // view covers.
            BackgroundColor = Color.FromHex("#C0808080");
            Padding = new Thickness(10, 0);
            // Starts hidden, so callers must call Show.
            IsVisible = false;

            this.Content = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children = { root },
            };

            var boundingBox = new Frame()
            {
                CornerRadius = 5,
                BackgroundColor = Color.White,
                IsClippedToBounds = true,
                Padding = new Thickness(0, 0, 0, 0),
            };
            // AbsoluteLayoutFlags.All makes the rectangle proportional, so (0,0,1,1) fills the
            // whole root.
            root.Children.Add(boundingBox, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            var layout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
            };
            boundingBox.Content = layout;

            var titleLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = GlobalStyle.ItemActiveGreen,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Label   {
                        TextColor = Color.White,
                        FontSize = 13,
                        Text = _title,
                        Margin = new Thickness(15,5,5,5),
                        VerticalOptions =LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Start
                    },

                }
            }; layout.Children.Add(titleLayout);

            mScrollView = new ScrollView()
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(4),
                HorizontalOptions= LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 400
                
            }; layout.Children.Add(mScrollView);

            var btnOk = new MyButton()
            {
                Text = App.ResLoader["app_public_ok"].Value,
                IconString = "\ue922",
                IconFontFamily = "yunweiApp",
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ItemActiveBlueClickable,
                TextColor = GlobalStyle.ItemActiveBlueClickable,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100,
            };

            var btnCancel = new MyButton()
            {
                Text = App.ResLoader["app_public_cancel"].Value,
                IconString = "\ue909",
                IconFontFamily = "yunweiApp",
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ActonButtonForceColor,
                TextColor = GlobalStyle.ActonButtonForceColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100,
            };
            BoxView fgLine = new BoxView
            {
                BackgroundColor = GlobalStyle.SplitLine,
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
            };
            layout.Children.Add(fgLine);

            layout.Children.Add(
                new StackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 40,
                    Margin = new Thickness(10, 5, 5, 10),
                    Children = {
                        btnOk,
                        btnCancel
                    }
                });
            // The button is disabled during the handler, so a repeated tap cannot run it twice;
            // finally re-enables it even if the callback throws, and the exception still
            // propagates.
            btnCancel.Clicked += (s, e) =>
            {
                try
                {
                    btnCancel.IsEnabled = false;
                    IsVisible = false;
                    if (OnCancelClicked != null)
                    {
                        OnCancelClicked();
                    }
                }
                finally
                {
                    btnCancel.IsEnabled = true;
                }
            };

            // With no selection (negative index) or no handler, the dialog stays open and nothing
            // happens. The dialog is hidden before the callback runs, so it stays hidden if the
            // callback throws; that exception is caught here and discarded.
            btnOk.Clicked += (s, e) =>
            {
                btnOk.IsEnabled = false;
                try
                {
                    var selIndex = mOptionView.SelectedIndex;
                    if (selIndex >= 0 && OnOkClicked != null)
                    {
                        IsVisible = false;
                        OnOkClicked(Options[selIndex]);
                    }
                }
                catch(Exception)
                {
                    return;
                }
                finally
                {
                    btnOk.IsEnabled = true;
                }
            };

            // Must run after mScrollView is created, because LoadData2UI assigns its content.
            LoadData2UI();
        }

        /// <summary>
        /// Creates a fresh radio group on each call and replaces the scroll view's content with it.
        /// </summary>
        void LoadData2UI()
        {
            mOptionView = new RadioButtonGroupView()
            {
                Orientation = StackOrientation.Vertical,
            };
            foreach (var option in Options)
            {
                // Shows option.Value as text and stores option.Key as the radio value; BindingItem
                // rides along as the binding context.
                var rb = new Plugin.InputKit.Shared.Controls.RadioButton()
                {
                    Text= option.Value,
                    Value = option.Key,
                    BindingContext = option.BindingItem,
                    TextColor = Color.FromHex("#9d9d9d"),
                    CircleColor = Color.FromHex("#dadde3"),
                    Color = Color.FromHex("#f7b500"),
                    TextFontSize=13,
                    Margin = new Thickness(5,2,5,2)
                };

                mOptionView.Children.Add(rb);
            }
            mScrollView.Content = mOptionView;
        }

        /// <summary>
        /// Replaces node.Children with a new collection of leaf nodes, one per item, ordered by
        /// Key.
        /// </summary>
        static void ProcessXamlItems(TreeViewNode node, XamlItemGroup xamlItemGroup)
        {
            ObservableCollection<TreeViewNode> treeViewNodes = new ObservableCollection<TreeViewNode>();

            foreach (XamlItem xamlItem in xamlItemGroup.XamlItems.OrderBy(xi => xi.Key))
            {
                CreateXamlItem(treeViewNodes, xamlItem);
            }

            node.Children = treeViewNodes;
        }

        /// <summary>
        /// The label binds to "Key" and has no binding context of its own, so it resolves against
        /// the xamlItem set on the node that contains it.
        /// </summary>
        static void CreateXamlItem(IList<TreeViewNode> children, XamlItem xamlItem)
        {

            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black
            };

            label.SetBinding(Label.TextProperty, "Key");

            TreeViewNode treeViewNode = CreateTreeViewNode(xamlItem, label, true);

            children.Add(treeViewNode);
        }

        /// <summary>
        /// Recursive. For each child group, ordered by Name, it makes a folder node, fills its
        /// Children with that group's subgroups first, and then appends the group's items in their
        /// stored order, unsorted. The recursion ends at groups with no Children. Example: group A
        /// holding subgroup B and item x gives A's node the children [B, x].
        /// </summary>
        static ObservableCollection<TreeViewNode> ProcessXamlItemGroups(XamlItemGroup xamlItemGroups)
        {
            ObservableCollection<TreeViewNode> treeViewNodes = new ObservableCollection<TreeViewNode>();
            foreach (XamlItemGroup xamlItemGroup in xamlItemGroups.Children.OrderBy(xig => xig.Name))
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black
                };
                label.SetBinding(Label.TextProperty, "Name");

                TreeViewNode treeViewNode = CreateTreeViewNode(xamlItemGroup, label, false);

                // Group nodes get spacing 5, overriding the 0 set in CreateTreeViewNode; leaf
                // nodes keep 0.
                treeViewNode.Spacing = 5;
                treeViewNodes.Add(treeViewNode);

                // Children is assigned before the items are appended, so CreateXamlItem adds to
                // this same collection.
                treeViewNode.Children = ProcessXamlItemGroups(xamlItemGroup);

                foreach (XamlItem xamlItem in xamlItemGroup.XamlItems)
                {
                    CreateXamlItem(treeViewNode.Children, xamlItem);
                }
            }
            return treeViewNodes;
        }

        /// <summary>
        /// isItem selects the leaf icon or the open-folder icon. The node's binding context flows
        /// down to the label, which supplies its text.
        /// </summary>
        static TreeViewNode CreateTreeViewNode(object bindingContext, Label label, bool isItem)
        {
            TreeViewNode treeViewNode = new TreeViewNode
            {
                BindingContext = bindingContext,
                Spacing = 0,
                Content = new StackLayout
                {
                    Spacing = 0,
                    Children =
                    {
                        new ResourceImage
                        {
                            Resource = isItem ? "XamarinFormsTreeView.Resource.Item.png" : "XamarinFormsTreeView.Resource.FolderOpen.png",
                            HeightRequest = 16,
                            WidthRequest = 16
                        },
                        label
                    },
                    Orientation = StackOrientation.Horizontal
                }
            };

            // Each expand button binds to the node it was created for.
            treeViewNode.ExpandButtonTemplate = new DataTemplate(() =>
            {
                return new ExpandButtonContent
                {
                    BindingContext = treeViewNode
                };
            });

            return treeViewNode;
        }

        public class ExpandButtonContent : ContentView
        {
            /// <summary>
            /// Content is set only here, so the glyph reflects the node's children and IsExpanded
            /// at the moment the binding context is assigned.
            /// </summary>
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                TreeViewNode node = BindingContext as TreeViewNode;
                // A null Children collection counts as empty, the same as a zero count.
                var isBlankIcon = node.Children == null || node.Children.Count == 0;

                // Empty nodes show a blank image unless ShowExpandButtonIfEmpty is set; otherwise
                // the open or collapsed glyph follows IsExpanded.
                if (isBlankIcon && !node.ShowExpandButtonIfEmpty)
                {
                    Content = new ResourceImage
                    {
                        Resource = isBlankIcon ? "XamarinFormsTreeView.Resource.Blank.png" : "XamarinFormsTreeView.Resource.FolderOpen.png",
                        HeightRequest = 16,
                        WidthRequest = 16
                    };
                }
                else
                {
                    Content = new ResourceImage
                    {
                        Resource = node.IsExpanded ? "XamarinFormsTreeView.Resource.OpenGlyph.png" : "XamarinFormsTreeView.Resource.CollpsedGlyph.png",
                        HeightRequest = 16,
                        WidthRequest = 16
                    };
                }
            }
        }
    }
}
