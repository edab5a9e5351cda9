using System.Collections.ObjectModel;

namespace XControlLib.TreeViewEx
{
    /// <summary>
    /// One node of a TreeViewEx: its title, its key and the nodes under it.
    /// </summary>
    public class TreeNodeModel
    {
        public string Title { get; set; }
        public string Key { get; set; }
        public ObservableCollection<TreeNodeModel> SubItems { get; } = new ObservableCollection<TreeNodeModel>();
    }
}
