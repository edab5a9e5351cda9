/*
 * Turns a tree of TreeNodeModel into nested StackLayouts. FirstCreateUIElement rebuilds the top
 * rows from RootModels, and each row is a header (sign and title) above a hidden box for its
 * children. A row's children are built the first time it opens, so SubItems are read only then.
 * RootModels must be set before FirstCreateUIElement is called. SearchModels is a static helper
 * that works on models alone and touches no rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace XControlLib.TreeViewEx
{
    /// <summary>
    /// Shows RootModels as rows; a row with sub-nodes opens and closes with its +/- sign, and a tap
    /// on a title selects that row. Sub-rows are built the first time their row opens.
    /// </summary>
    public class TreeViewEx : ScrollView
    {
        /// <summary>
        /// Holds one built row per root model and is emptied by Clear.
        /// </summary>
        private readonly StackLayout rows = new StackLayout { Spacing = 0 };
        private static readonly Color SelectedColor = Color.FromHex("#d8eefe");

        /// <summary>
        /// Read only by FirstCreateUIElement; setting it alone does not redraw anything.
        /// </summary>
        public ObservableCollection<TreeNodeModel> RootModels { get; set; }

        /// <summary>
        /// The selected row; its BindingContext is its TreeNodeModel.
        /// </summary>
        public View SelectedItem { get; private set; }

        public event EventHandler SelectedItemChanged;

        public TreeViewEx()
        {
            Content = rows;
        }

        public void Clear()
        {
            rows.Children.Clear();
            // The old rows are gone, so the selection is dropped, and SelectedItemChanged is not
            // raised.
            SelectedItem = null;
        }

        public void FirstCreateUIElement()
        {
            Clear();
            if (RootModels == null)
            {
                return;
            }
            foreach (var model in RootModels)
            {
                rows.Children.Add(CreateNode(model, 0));
            }
        }

        private View CreateNode(TreeNodeModel model, int depth)
        {
            var subRows = new StackLayout { Spacing = 0, IsVisible = false };
            // A leaf row gets an empty sign of the same width, so every title at one depth starts
            // in the same column.
            var sign = new Label { Text = model.SubItems.Count > 0 ? "+" : "", WidthRequest = 20, FontSize = 14, VerticalOptions = LayoutOptions.Center };
            var title = new Label { Text = model.Title, FontSize = 13, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            // Each level indents by 15, so a title at depth 2 has a left padding of 35.
            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5 + depth * 15, 5, 5, 5),
                BindingContext = model,
                Children = { sign, title }
            };

            var signTap = new TapGestureRecognizer();
            signTap.Tapped += (s, e) =>
            {
                if (model.SubItems.Count == 0)
                {
                    return;
                }
                // Children are built only on the first open and are then just shown or hidden, so
                // items added to SubItems later do not appear under a row that has already opened.
                if (subRows.Children.Count == 0)
                {
                    foreach (var sub in model.SubItems)
                    {
                        subRows.Children.Add(CreateNode(sub, depth + 1));
                    }
                }
                subRows.IsVisible = !subRows.IsVisible;
                sign.Text = subRows.IsVisible ? "-" : "+";
            };
            sign.GestureRecognizers.Add(signTap);

            var titleTap = new TapGestureRecognizer();
            // Only the header is highlighted and becomes SelectedItem, not the whole row with its
            // children.
            titleTap.Tapped += (s, e) => Select(header);
            title.GestureRecognizers.Add(titleTap);

            return new StackLayout { Spacing = 0, Children = { header, subRows } };
        }

        private void Select(View row)
        {
            // Tapping the already selected title still raises SelectedItemChanged.
            if (SelectedItem != null)
            {
                SelectedItem.BackgroundColor = Color.Transparent;
            }
            SelectedItem = row;
            row.BackgroundColor = SelectedColor;
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds to result, depth first, every node under models whose upper-cased title holds
        /// upperKeyword.
        /// </summary>
        public static void SearchModels(IEnumerable<TreeNodeModel> models, string upperKeyword, ref ObservableCollection<TreeNodeModel> result)
        {
            if (models == null)
            {
                return;
            }
            foreach (var model in models)
            {
                // The keyword is compared as given, so callers must pass it upper-cased. A null
                // title counts as empty and matches only an empty keyword. A match and its
                // matching descendants are all added, parent before child.
                if ((model.Title ?? "").ToUpper().Contains(upperKeyword))
                {
                    result.Add(model);
                }
                SearchModels(model.SubItems, upperKeyword, ref result);
            }
        }
    }
}
