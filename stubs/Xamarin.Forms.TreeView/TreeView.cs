// Stand-in for the Adapt TreeView sample (not served here): a tree of nodes, each showing its
// content and, while expanded, its children under it; and the sample's model of item groups and
// items that the app builds its trees from.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;

namespace Xamarin.Forms
{
    public class TreeView : ScrollView
    {
        readonly StackLayout rows = new StackLayout { Spacing = 0 };
        IList<TreeViewNode> rootNodes;

        public TreeView()
        {
            Content = rows;
        }

        public IList<TreeViewNode> RootNodes
        {
            get { return rootNodes; }
            set
            {
                rootNodes = value;
                rows.Children.Clear();
                if (value == null)
                    return;
                foreach (var node in value)
                    rows.Children.Add(node);
            }
        }

        public TreeViewNode SelectedItem { get; set; }
    }

    /// <summary>A node: its expand button and content on one row, and its children below while expanded.</summary>
    public class TreeViewNode : StackLayout
    {
        readonly StackLayout header = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
        readonly ContentView expandButton = new ContentView();
        readonly StackLayout childRows = new StackLayout { IsVisible = false, Margin = new Thickness(16, 0, 0, 0) };
        View content;
        DataTemplate expandButtonTemplate;
        IList<TreeViewNode> children = new ObservableCollection<TreeViewNode>();

        public TreeViewNode()
        {
            header.Children.Add(expandButton);
            base.Children.Add(header);
            base.Children.Add(childRows);
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => IsExpanded = !IsExpanded;
            expandButton.GestureRecognizers.Add(tap);
        }

        public View Content
        {
            get { return content; }
            set
            {
                if (content != null)
                    header.Children.Remove(content);
                content = value;
                if (value != null)
                    header.Children.Add(value);
            }
        }

        public DataTemplate ExpandButtonTemplate
        {
            get { return expandButtonTemplate; }
            set
            {
                expandButtonTemplate = value;
                expandButton.Content = (View)value?.CreateContent();
            }
        }

        public new IList<TreeViewNode> Children
        {
            get { return children; }
            set { children = value; }
        }

        public bool ShowExpandButtonIfEmpty { get; set; }

        public bool IsExpanded
        {
            get { return childRows.IsVisible; }
            set
            {
                childRows.Children.Clear();
                if (value && children != null)
                    foreach (var child in children)
                        childRows.Children.Add(child);
                childRows.IsVisible = value;
                ExpandButtonTemplate = expandButtonTemplate;
            }
        }

        /// <summary>Tells the tree view above that this node is now its selected item.</summary>
        public void ChildSelected(TreeViewNode child)
        {
            Element parent = Parent;
            while (parent != null && !(parent is TreeView))
                parent = parent.Parent;
            if (parent is TreeView tree)
                tree.SelectedItem = child;
        }
    }

    /// <summary>An image from a resource embedded in the app's assembly.</summary>
    public class ResourceImage : Image
    {
        string resource;

        public string Resource
        {
            get { return resource; }
            set
            {
                resource = value;
                Source = ImageSource.FromResource(value, Assembly.GetCallingAssembly());
            }
        }
    }
}

namespace Adapt.PresentationSamples.Standard.Model
{
    public class XamlItem
    {
        public string Key { get; set; }
    }

    public class XamlItemGroup
    {
        public string Name { get; set; }
        public string Key { get; set; }
        public IList<XamlItemGroup> Children { get; } = new List<XamlItemGroup>();
        public IList<XamlItem> XamlItems { get; } = new List<XamlItem>();
    }
}
