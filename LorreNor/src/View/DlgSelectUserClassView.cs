/*
 * Builds a hidden overlay dialog for choosing one user class from a tree, with a keyword box and
 * OK/Cancel buttons. On creation it loads the user classes on a worker thread, either from a
 * server call or from the array cached on App. It turns each class into a tree node keyed by its
 * id and hangs each node under its parent node. Searching swaps the tree's root models for the
 * matches, and an empty keyword restores the full tree. OK maps the selected node's key back
 * through mapAllItem and passes that class to OnOkClicked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NorvaTra.Entities;
using NorvaTra.Query;
using Plugin.XControlLib.UI;
using Xamarin.Forms;
using XControlLib.TreeViewEx;

namespace LorreNor.View {
    public class DlgSelectUserClassView:ContentView {
        TreeViewEx mTreeView = null;
        /// <summary>
        /// Maps class id to the loaded class. LoadTreeNodes fills it, and the OK handler reads it
        /// to turn a node key back into a class.
        /// </summary>
        Dictionary<int, UserClassSimple> mapAllItem = new Dictionary<int, UserClassSimple>();
        /// <summary>
        /// Maps class id to its tree node, so the second pass in LoadTreeNodes can find a child's
        /// parent node by parent id.
        /// </summary>
        Dictionary<int, TreeNodeModel> mapAllNodeItemGroup = new Dictionary<int, TreeNodeModel>();
        string PopedomName = "";
        MyEntry mKeyword = null;
        /// <summary>
        /// Gets the selected class. If nothing is subscribed, OK neither hides the dialog nor
        /// reports a choice.
        /// </summary>
        public Action<UserClassSimple> OnOkClicked;
        public Action OnCancelClicked;
        /// <summary>
        /// The whole UI is built and the load is started here, so the tree fills in on its own
        /// after construction.
        /// </summary>
        public DlgSelectUserClassView(string popedomName) {
            PopedomName = popedomName;
            CreateDialog();
        }
        public void Show() {
            IsVisible = true;
        }
        public void Hide() {
            IsVisible = false;
        }
        bool isCreated = false;
        void CreateDialog() {
            // Fixed 300x520 box. The frame added below stretches to fill it through proportional
            // bounds (0,0,1,1 with all flags).
            var rootLayout = new AbsoluteLayout { WidthRequest = 300, HeightRequest = 520 };
            // A partly transparent backdrop that covers the host while the dialog is shown.
            BackgroundColor = Color.FromHex("#C0808080");
            Padding=new Thickness(10,0);
            // Starts hidden; only Show makes it visible.
            IsVisible = false;
            var content = new StackLayout { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            content.Children.Add(rootLayout);
            Content = content;

            var innerframe = new Frame { CornerRadius = 5 };
            innerframe.BackgroundColor = Color.White;
            innerframe.IsClippedToBounds = true;
            innerframe.Padding = new Thickness(0, 0, 0, 0);


            var contentStack = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions=LayoutOptions.FillAndExpand,
                Padding=new Thickness(0,0,0,0),
                Spacing=0
            };
            innerframe.Content = contentStack;

            var labTitle = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = GlobalStyle.ItemActiveGreen, HeightRequest = 32, HorizontalOptions = LayoutOptions.FillAndExpand, Children = {
                    new Label{ TextColor=Color.White,FontSize=13, Text=App.ResLoader["app_pagetanklist_sel_node"].Value,Margin=new Thickness(15,5,5,5),VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.Start}
                }
            };
            contentStack.Children.Add(labTitle);

            mTreeView = new TreeViewEx { BackgroundColor = Color.White };
            mTreeView.Margin = new Thickness(5, 0, 5, 0);
            mTreeView.HorizontalOptions = LayoutOptions.FillAndExpand;
            mTreeView.VerticalOptions = LayoutOptions.Start;
            mTreeView.HeightRequest = 390;
            mKeyword = new MyEntry() { BackgroundColor = Color.White, Placeholder = App.ResLoader["app_pagetanklist_input_keyword"].Value, HorizontalOptions = LayoutOptions.FillAndExpand,HeightRequest=35, FontSize = 12, ReturnType = ReturnType.Search, Margin = new Thickness(5, 0, 5, 0) };
            // Completed runs the search. TextChanged only matters on iOS, where it restores the
            // full tree when the box is cleared.
            mKeyword.Completed += MKeyword_Completed;
            mKeyword.TextChanged += MKeyword_TextChanged;
            mTreeView.SelectedItemChanged += MTreeView_SelectedItemChanged;
            contentStack.Children.Add(mKeyword);
            contentStack.Children.Add(new BoxView { BackgroundColor = GlobalStyle.SplitLine, HeightRequest = 0.5, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(0, 0, 0, 2) });
            contentStack.Children.Add(mTreeView);
            
            var btnOk = new MyButton() { Text = App.ResLoader["app_public_ok"].Value, IconString = "\uE922", IconFontFamily = "yunweiApp", IconFontSize = GlobalStyle.ActionButtonIconFontSize, FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize, IconColor = GlobalStyle.ItemActiveBlueClickable, TextColor = GlobalStyle.ItemActiveBlueClickable, HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 30, MinimumWidthRequest = 100 };
            var btnCancel = new MyButton() { Text = App.ResLoader["app_public_cancel"].Value, IconString = "\uE909", IconFontFamily = "yunweiApp", IconFontSize = GlobalStyle.ActionButtonIconFontSize, FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize, IconColor = GlobalStyle.ActonButtonForceColor, TextColor = GlobalStyle.ActonButtonForceColor, HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 30, MinimumWidthRequest = 100 };
            contentStack.Children.Add(new BoxView { BackgroundColor = GlobalStyle.SplitLine, HeightRequest = 0.5, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start});

            contentStack.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest = 40, Margin = new Thickness(10, 5, 5, 10), Children = { btnOk, btnCancel } });

            rootLayout.Children.Add(innerframe, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            // Hides the dialog before calling back, and keeps the button disabled until the
            // callback returns, so a quick second tap does nothing.
            btnCancel.Clicked += (s, e) => {
                try {
                    btnCancel.IsEnabled = false;
                    this.IsVisible = false;
                    OnCancelClicked?.Invoke();
                } finally {
                    btnCancel.IsEnabled = true;
                }
            };
            btnOk.Clicked += (s, e) => {
                btnOk.IsEnabled = false;
                try {
                    // With no selection this returns early and the dialog stays open; the finally
                    // block still re-enables the button.
                    var selectedModel = (this.mTreeView.SelectedItem?.BindingContext as TreeNodeModel);
                    if (selectedModel == null)
                        return;
                    // Key was set from the class id in LoadTreeNodes, so parsing it gives back the
                    // dictionary key. Any exception here is swallowed and the dialog stays open.
                    var userClass = mapAllItem[int.Parse(selectedModel.Key)];
                    if (OnOkClicked != null) {
                        IsVisible = false;
                        OnOkClicked(userClass);
                    }
                } catch (Exception) {
                    return;
                } finally {
                    btnOk.IsEnabled = true;
                }
            };

            // The load runs on a worker thread so building the view does not wait on the server.
            // Tree changes, and a failure's toast, are later marshalled back to the main thread.
            Task.Run(async () => {
                try {
                    await LoadTreeNodes();
                } catch (Exception ex) {
                    // Toast must run on the main thread because this catch runs on the worker
                    // thread.
                    Device.BeginInvokeOnMainThread(() => UserDialogs.Instance.Toast(ex.Message));
                }
            });
        }

        /// <summary>
        /// The last keyword applied to the tree, used to skip rebuilds when the text has not really
        /// changed.
        /// </summary>
        string oldKeyword = "";
        private void MKeyword_TextChanged(object sender, TextChangedEventArgs e) {
            // Example on iOS: the tree is filtered by "abc" and the user deletes the text. The
            // trimmed keyword "" differs from "abc", so the Completed path runs and shows the full
            // tree again. Non-empty edits wait for Completed.
            if (Device.RuntimePlatform == Device.iOS) {
                string keyword = (mKeyword.Text ?? "").Trim();
                if (keyword.Equals(oldKeyword, StringComparison.OrdinalIgnoreCase))
                    return;
                if (string.IsNullOrEmpty(keyword)) {
                    MKeyword_Completed(sender, e);
                }
            }
        }
        private void MTreeView_SelectedItemChanged(object sender, EventArgs e) {
        }
        private void MKeyword_Completed(object sender, EventArgs e) {
            string keyword = (mKeyword.Text ?? "").Trim();
            // The comparison ignores case, so entering "ABC" after "abc" keeps the current
            // results.
            if (keyword.Equals(oldKeyword, StringComparison.OrdinalIgnoreCase))
                return;
            // Cleared before both branches so old UI elements do not stay next to the new ones.
            mTreeView.Clear();
            if (keyword.Equals("")) {
                mTreeView.RootModels = rootGroupItem;
                mTreeView.FirstCreateUIElement();
                oldKeyword = "";
                return;
            }
            var result = new ObservableCollection<TreeNodeModel>();
            // Searches the full tree, not the current filtered one. The keyword is passed
            // upper-cased, and matches are collected into result through the ref argument.
            TreeViewEx.SearchModels(rootGroupItem, keyword.ToUpper(), ref result);
            mTreeView.RootModels = result;
            mTreeView.FirstCreateUIElement();
            oldKeyword = keyword;
        }


        List<UserClassSimple> arUserClasses = null;
        ObservableCollection<TreeNodeModel> rootGroupItem;
        /// <summary>
        /// Clears both maps on every run. The class list is kept in arUserClasses once fetched, so
        /// later runs skip the server. If the server reply is not OK, the list stays null and
        /// nothing is built or shown.
        /// </summary>
        async Task LoadTreeNodes() {
            mapAllItem.Clear();
            mapAllNodeItemGroup.Clear();
            if (arUserClasses == null) {
                if (App.arrayTankManageUserClasses == null) {
                    var r = await GlobalContent.Current.userClient.GetPopedomClassListSimple("TankManager");
                    if (r.IsOk()) {
                        arUserClasses = r.result;
                    }
                } else {
                    arUserClasses = App.arrayTankManageUserClasses;
                }
            }

            // An empty or missing list leaves the tree and keyword box untouched.
            if (arUserClasses != null && arUserClasses.Count > 0) {
                foreach (var userClass in arUserClasses) {
                    TreeNodeModel nodeItem = new TreeNodeModel() {
                        Title = userClass.className,
                        Key = userClass.id.ToString()
                    };
                    // Dictionary.Add throws on a repeated id. The exception reaches the Task.Run
                    // catch and its message is shown as a toast.
                    mapAllItem.Add(userClass.id, userClass);
                    mapAllNodeItemGroup.Add(userClass.id, nodeItem);
                }
                // A second pass is needed because a parent may appear after its child in the list.
                // The first pass has already registered every node.
                rootGroupItem = new ObservableCollection<TreeNodeModel>();
                foreach (var userClass in arUserClasses) {
                    var nodeItem = mapAllNodeItemGroup[userClass.id];
                    if (nodeItem != null) {
                        // Example: class 5 with parent 2. If class 2 was loaded, node 5 goes into
                        // node 2's SubItems. If the parent id matches no loaded class, node 5
                        // becomes a root.
                        if (mapAllItem.ContainsKey(userClass.parent) && mapAllNodeItemGroup.ContainsKey(userClass.parent)) {
                            mapAllNodeItemGroup[userClass.parent].SubItems.Add(nodeItem);
                        } else {
                            rootGroupItem.Add(nodeItem);
                        }
                    }
                }

                UserDialogs.Instance.Toast(App.ResLoader["app_pagetanklist_build_org_tree"].Value);
                // Tree and entry changes are made on the main thread. Resetting oldKeyword and the
                // text makes later searches compare against an empty keyword.
                Device.BeginInvokeOnMainThread(() => {
                    oldKeyword = "";
                    mKeyword.Text = "";
                    if (rootGroupItem.Count > 0) {
                        mTreeView.RootModels = rootGroupItem;
                        mTreeView.FirstCreateUIElement();
                        this.mKeyword.IsEnabled = true;
                    } else {
                        // With no root nodes there is nothing to pick, so a message is shown and
                        // keyword entry is turned off.
                        UserDialogs.Instance.Toast(App.ResLoader["app_pagetanklist_no_node_permission"].Value);
                        this.mKeyword.IsEnabled = false;

                    }
                });

            }
        }
    }
}
