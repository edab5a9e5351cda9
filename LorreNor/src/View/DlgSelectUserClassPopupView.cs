/*
 * A popup page lets the user pick one user class node from a tree, then passes the chosen
 * UserClassSimple to OnOkClicked or calls OnCancelClicked. The constructor sets a scale animation
 * and calls CreateDialog. CreateDialog builds the hidden layout, wires both buttons and, for users
 * whose UserClassID is above 2, starts LoadTreeNodes on a worker task. LoadTreeNodes reads the
 * class list from a cache on App or from the server, indexes it by id and links each class under
 * its parent. It then hands the roots to ProcessXamlItemGroups, which builds TreeViewNode objects
 * recursively through CreateTreeViewNode. The OK handler maps the selected node's group Key back
 * through mapAllItem, so a selection can only succeed once LoadTreeNodes has filled that map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NorvaTra;
using NorvaTra.Entities;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace LorreNor.View
{
    /// <summary>
    /// 选择用户类节点 弹出式选择窗
    /// </summary>
    public class DlgSelectUserClassPopupView : Rg.Plugins.Popup.Pages.PopupPage
    {
        private TreeView mTreeView;
        private string PopedomName = "";
        /// <summary>
        /// Called with the chosen class after the popup has been removed from PopupNavigation; it
        /// may be left null.
        /// </summary>
        public Action<UserClassSimple> OnOkClicked;
        /// <summary>
        /// Called after Cancel has removed the popup; it may be left null.
        /// </summary>
        public Action OnCancelClicked;
        bool isCreated = false;

        /// <summary>
        /// Maps each class id to its class; LoadTreeNodes fills it and the OK handler reads it to
        /// turn the selected group's Key back into a UserClassSimple.
        /// </summary>
        Dictionary<int, UserClassSimple> mapAllItem = new Dictionary<int, UserClassSimple>();
        /// <summary>
        /// Maps each class id to its tree group; it is read only inside LoadTreeNodes, where
        /// children are linked to their parents.
        /// </summary>
        Dictionary<int, Adapt.PresentationSamples.Standard.Model.XamlItemGroup> mapAllXamlItemGroup = new Dictionary<int, Adapt.PresentationSamples.Standard.Model.XamlItemGroup>();
        /// <summary>
        /// Holds the last class list read; when the server call fails it keeps whatever it held
        /// before, which is null on the first load.
        /// </summary>
        List<UserClassSimple> arUserClasses = null;

        public DlgSelectUserClassPopupView(string popedomName)
        {
            // On appearing the page scales from 1.2 down to normal size over 400 ms, and on
            // leaving it shrinks toward 0.8 over 300 ms, both centred, with the dimmed background
            // animated as well.
            ScaleAnimation animation = new ScaleAnimation();
            animation.DurationIn = 400;
            animation.HasBackgroundAnimation = true;
            animation.DurationOut = 300;
            animation.EasingIn = Easing.SinInOut;
            animation.EasingOut = Easing.SinIn;
            animation.PositionIn = MoveAnimationOptions.Center;
            animation.PositionOut = MoveAnimationOptions.Center;
            animation.ScaleIn = 1.2;
            animation.ScaleOut = 0.8;
            this.Animation = animation;

            PopedomName = popedomName;

            CreateDialog();
        }

        public void Show()
        {
            // Neither Show nor Hide pushes or removes the page; they only change IsVisible.
            this.IsVisible = true;
        }

        public void Hide()
        {
            this.IsVisible = false;
        }

        void CreateDialog()
        {
            // A fixed 300 by 500 box sits centred on the page and holds the whole dialog.
            AbsoluteLayout layoutPanel = new AbsoluteLayout()
            {
                HeightRequest = 500,
                WidthRequest = 300,
            };
            // The alpha byte C0 (192 of 255) makes the grey overlay about 75% opaque.
            this.BackgroundColor = Color.FromHex("#C0808080");
            this.Padding = new Thickness(10, 0);
            // The page stays hidden until the tree load finishes, and stays hidden for good when
            // the user's class ID is 2 or less.
            this.IsVisible = false;

            var stackContainer = new StackLayout()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    layoutPanel
                }
            };

            this.Content = stackContainer;

            Frame border = new Frame()
            {
                BackgroundColor = Color.White,
                CornerRadius = 5,
                IsClippedToBounds = true,
                Padding = new Thickness(0,0,0,0),
            };
            // Proportional bounds (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the frame fill
            // the whole 300 by 500 box.
            layoutPanel.Children.Add(border, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);


            var layoutContainer = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
            };
            border.Content = layoutContainer;

            layoutContainer.Children.Add(
                new StackLayout() {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = GlobalStyle.ItemActiveGreen,
                    HeightRequest = 32,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new Label() {
                             HorizontalOptions = LayoutOptions.Start,
                             VerticalOptions = LayoutOptions.Center,
                             TextColor = Color.White,
                             FontSize = 13,
                             Margin = new Thickness(15,5,5,5),
                             Text = App.ResLoader["app_pagetanklist_sel_node"].Value
                        },
                    }
                }
            );

            //-------------内容-----------
            mTreeView = new TreeView() {
                BackgroundColor = Color.White,
                Margin = new Thickness(4),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 400,
            };
            // The tree takes 400 of the 500 points, which leaves room for the header, the split
            // line and the button row.
            layoutContainer.Children.Add(mTreeView);

            var btnOk = new Plugin.XControlLib.UI.MyButton() {
                Text = App.ResLoader["app_public_ok"].Value,
                IconString = "\uE922",
                IconFontFamily = "yunweiApp",
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ItemActiveBlueClickable,
                TextColor = GlobalStyle.ItemActiveBlueClickable,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100,
            };

            var btnCancel = new Plugin.XControlLib.UI.MyButton() {
                Text = App.ResLoader["app_public_cancel"].Value,
                IconString = "\uE909",
                IconFontFamily = "yunweiApp",
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ActonButtonForceColor,
                TextColor = GlobalStyle.ActonButtonForceColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100,
            };

            layoutContainer.Children.Add(
                new BoxView() {
                    BackgroundColor = GlobalStyle.SplitLine,
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                }
            );

            layoutContainer.Children.Add(
                new StackLayout() {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 40,
                    Margin = new Thickness(10, 5, 5, 10),
                    Children =
                        {
                            btnOk,
                            btnCancel,
                        }
                }
            );
            //----------------------------------

            btnCancel.Clicked += async (s, e) => {
                try
                {
                    // The button is disabled while the popup is removed, so a second tap cannot
                    // start another removal; the finally block re-enables it even if the removal
                    // throws.
                    btnCancel.IsEnabled = false;
                    await PopupNavigation.Instance.RemovePageAsync(this);
                    // The callback runs only after the page is gone.
                    if (OnCancelClicked != null)
                        OnCancelClicked();
                }
                finally
                {
                    btnCancel.IsEnabled = true;
                }

            };

            btnOk.Clicked += async (s, e) => {
                // The button is disabled before the try, so the finally re-enables it in every
                // case, including the early return.
                btnOk.IsEnabled = false;
                // Any exception here, for example when no node has been selected or the removal
                // fails, is swallowed; the popup then stays open and no callback runs.
                try
                {
                    // A node whose BindingContext is not an XamlItemGroup yields null, and then OK
                    // does nothing and the popup stays open.
                    Adapt.PresentationSamples.Standard.Model.XamlItemGroup xamlItemGroup = mTreeView.SelectedItem.BindingContext as Adapt.PresentationSamples.Standard.Model.XamlItemGroup;
                    if (xamlItemGroup == null)
                        return;

                    // Key holds the class id as text, set in LoadTreeNodes; for example id 17 is
                    // stored as "17" and parses back to 17.
                    UserClassSimple curUserClass = mapAllItem[int.Parse(xamlItemGroup.Key)];

                    await PopupNavigation.Instance.RemovePageAsync(this);
                    if (OnOkClicked != null)
                        OnOkClicked(curUserClass);
                }
                catch (Exception)
                { }
                finally
                {
                    btnOk.IsEnabled = true;
                }

            };

            // Users whose UserClassID is 2 or less get no tree load, so this code never makes the
            // page visible for them.
            if (GlobalContent.Current.CurrentUser.UserClassID > 2)
            {
                // Loading runs off the UI thread so the server call does not block construction.
                // The tree itself, a failure's toast and the popup's visibility are set later
                // through BeginInvokeOnMainThread.
                Task.Run(async () => {
                    try
                    {
                        await this.LoadTreeNodes();
                    }
                    catch (Exception ex)
                    {
                        Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Toast(ex.Message));
                    }

                    // This runs after the catch as well, so when loading fails the popup still
                    // appears, with an empty tree.
                    Device.BeginInvokeOnMainThread(() => this.IsVisible = true);
                });
                
            }
        }

        async Task LoadTreeNodes()
        {
            // Both maps are cleared first so a repeated load does not hit duplicate keys in
            // Dictionary.Add.
            mapAllItem.Clear();
            mapAllXamlItemGroup.Clear();

            // The cached list on App takes precedence; the server is asked for the "TankManager"
            // classes only when that cache is null.
            if (App.arrayTankManageUserClasses == null)
            {
                var resMsg = await GlobalContent.Current.userClient.GetPopedomClassListSimple("TankManager");
                if (resMsg.IsOk())
                {
                    arUserClasses = resMsg.result;
                }
            }
            else
            {
                arUserClasses = App.arrayTankManageUserClasses;
            }


            // A null or empty list leaves the tree unset and shows no message.
            if (arUserClasses != null)
            {
                if (arUserClasses.Count > 0)
                {
                    // The first pass creates one group per class. A duplicate id makes
                    // Dictionary.Add throw, and that exception reaches the catch in CreateDialog's
                    // task, where it is shown as a toast.
                    foreach (var uclass in arUserClasses)
                    {
                        var xamlItemGroup = new Adapt.PresentationSamples.Standard.Model.XamlItemGroup()
                        {
                            Name = uclass.className,
                            Key = uclass.id.ToString()
                        };

                        mapAllItem.Add(uclass.id, uclass);
                        mapAllXamlItemGroup.Add(uclass.id, xamlItemGroup);
                    }

                    List<Adapt.PresentationSamples.Standard.Model.XamlItemGroup> rootGroupItem = new List<Adapt.PresentationSamples.Standard.Model.XamlItemGroup>();
                    // The second pass links the groups: a class whose parent id is in the list
                    // goes under that parent, and any other class becomes a root. For ids 1
                    // (parent 0), 2 (parent 1) and 3 (parent 9), class 2 sits under 1, while 1 and
                    // 3 are roots.
                    foreach (var uclass in arUserClasses)
                    {
                        var xamlItemGroup = mapAllXamlItemGroup[uclass.id];
                        if (xamlItemGroup != null)
                        {
                            if (mapAllItem.ContainsKey(uclass.parent) && mapAllXamlItemGroup.ContainsKey(uclass.parent))
                            {
                                mapAllXamlItemGroup[uclass.parent].Children.Add(xamlItemGroup);
                            }
                            else
                            {
                                rootGroupItem.Add(xamlItemGroup);
                            }
                        }
                    }

                    // Every root is shown under a group of its own, so each root can be selected.
                    var topGroup = new Adapt.PresentationSamples.Standard.Model.XamlItemGroup();
                    // ProcessXamlItemGroups turns topGroup's children into the tree's top nodes,
                    // so topGroup itself gets no node.
                    rootGroupItem.ForEach(topGroup.Children.Add);
                    // This method runs on a worker task, so setting the tree's nodes and showing
                    // the toast are marshalled to the main thread.
                    Device.BeginInvokeOnMainThread(() => {
                        if (rootGroupItem.Count > 0)
                            mTreeView.RootNodes = ProcessXamlItemGroups(topGroup);
                        else
                        {
                            UserDialogs.Instance.Toast("用户没有可用节点权限！");
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Rebuilds node.Children from the group's XamlItems, ordered by Key, replacing any
        /// children the node already had.
        /// </summary>
        void ProcessXamlItems(TreeViewNode node, Adapt.PresentationSamples.Standard.Model.XamlItemGroup xamlItemGroup)
        {
            var children = new System.Collections.ObjectModel.ObservableCollection<TreeViewNode>();
            foreach (var xi in xamlItemGroup.XamlItems.OrderBy(xi => xi.Key))
            {
                this.CreateXamlItem(children, xi);
            }
            node.Children = children;
        }

        /// <summary>
        /// A leaf node shows the item's Key through a binding, uses the item icon and is appended
        /// to the given list.
        /// </summary>
        void CreateXamlItem(IList<TreeViewNode> children, Adapt.PresentationSamples.Standard.Model.XamlItem xamlItem)
        {
            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Black
            };
            label.SetBinding(Label.TextProperty, "Key");

            var node = CreateTreeViewNode(xamlItem, label, true);
            children.Add(node);
        }

        /// <summary>
        /// Wraps an icon and the given label in a node whose BindingContext is the group or item;
        /// the OK handler later reads that context back from the selection.
        /// </summary>
        TreeViewNode CreateTreeViewNode(object bindingContext, Label label, Boolean isItem)
        {
            var stackLayout = new StackLayout
            {
                Spacing = 0,
                Children = {
                    {
                        new ResourceImage
                        {
                            Resource = isItem ? "XamarinFormsTreeView.Resource.Item.png" : "XamarinFormsTreeView.Resource.FolderOpen.png",
                            HeightRequest = 16,
                            WidthRequest = 16
                        }
                    },
                    label
                },
                Orientation = StackOrientation.Horizontal,
            };

            var node =
                new TreeViewNode
                {
                    BindingContext = bindingContext,
                    Spacing = 0,
                    Content = stackLayout,
                }
            ;

            // Only the label is tappable; a tap makes this node the tree's SelectedItem, which is
            // what OK reads.
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => {
                mTreeView.SelectedItem = node;
                node.ChildSelected(node);
            };
            label.GestureRecognizers.Add(tap);

            // Each expand button gets its own ExpandButtonContent bound to this node, and it picks
            // its glyph from the node's children and expansion state.
            node.ExpandButtonTemplate = new DataTemplate(() =>
            {
                return new ExpandButtonContent
                {
                    BindingContext = node
                };
            });

            return node;
        }

        /// <summary>
        /// Builds nodes only for the children of the given group, sorted by Name. It recurses so
        /// that each child's sub-groups come first under it, followed by its XamlItems as leaf
        /// nodes.
        /// </summary>
        ObservableCollection<TreeViewNode> ProcessXamlItemGroups(Adapt.PresentationSamples.Standard.Model.XamlItemGroup xamlItemGroups)
        {
            var items = new ObservableCollection<TreeViewNode>();
            foreach (var group in xamlItemGroups.Children.OrderBy(xig => xig.Name))
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.Black
                };
                label.SetBinding(Label.TextProperty, "Name");

                var node = CreateTreeViewNode(group, label, false);
                // Group nodes get spacing 5, while CreateTreeViewNode sets 0 for every node, so
                // leaf nodes stay at 0.
                node.Spacing = 5;
                items.Add(node);

                node.Children = ProcessXamlItemGroups(group);

                foreach (var xitem in group.XamlItems)
                {
                    this.CreateXamlItem(node.Children, xitem);
                }
            }
            return items;
        }

        /// <summary>
        /// Chooses the expand glyph when its BindingContext is set to a TreeViewNode.
        /// </summary>
        public class ExpandButtonContent : ContentView
        {
            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                TreeViewNode node = BindingContext as TreeViewNode;

                var empty = node.Children == null || node.Children.Count == 0;
                // A node with no children and no ShowExpandButtonIfEmpty gets the blank image, so
                // it shows no expand control.
                if (empty && !node.ShowExpandButtonIfEmpty)
                {
                    Content = new ResourceImage
                    {
                        Resource = empty ? "XamarinFormsTreeView.Resource.Blank.png" : "XamarinFormsTreeView.Resource.FolderOpen.png",
                        HeightRequest = 16,
                        WidthRequest = 16
                    };
                }
                else
                {
                    // Otherwise the glyph is the open or the collapsed one, depending on
                    // IsExpanded at the moment of binding.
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
