// Stand-in for the DevExpress grid for Xamarin.Forms (not served here): a grid that holds its
// rows (ItemsSource) and columns, each column showing one field of a row; pull-to-refresh runs
// PullToRefreshCommand. Nothing is drawn: the device stand-in lists the rows through the columns.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace DevExpress.Mobile
{
    public static class Forms
    {
        public static void Init()
        {
        }
    }
}

namespace DevExpress.Mobile.DataGrid.Theme
{
    public static class ThemeManager
    {
        public static string ThemeName { get; set; } = "Dark";
    }
}

namespace DevExpress.Mobile.DataGrid
{
    public class GridColumn : BindableObject
    {
        public static readonly BindableProperty CaptionProperty = BindableProperty.Create(nameof(Caption), typeof(string), typeof(GridColumn), "");
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(GridColumn), true);

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public string FieldName { get; set; }

        public double Width { get; set; }

        /// <summary>The text this column shows for a row: the row's field named FieldName.</summary>
        public string GetCellText(object row)
        {
            var property = row?.GetType().GetProperty(FieldName ?? "");
            return property?.GetValue(row)?.ToString() ?? "";
        }
    }

    public class TextColumn : GridColumn
    {
    }

    public class GridControl : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridControl), null);
        public static readonly BindableProperty PullToRefreshCommandProperty = BindableProperty.Create(nameof(PullToRefreshCommand), typeof(ICommand), typeof(GridControl), null);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public ICommand PullToRefreshCommand
        {
            get { return (ICommand)GetValue(PullToRefreshCommandProperty); }
            set { SetValue(PullToRefreshCommandProperty, value); }
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public bool IsPullToRefreshEnabled { get; set; }
        public bool AllowSort { get; set; } = true;
        public bool IsReadOnly { get; set; }
        public bool IsColumnChooserEnabled { get; set; } = true;

        /// <summary>A pull on the grid: runs PullToRefreshCommand when pull-to-refresh is on.</summary>
        public void SendPullToRefresh()
        {
            if (IsPullToRefreshEnabled && PullToRefreshCommand?.CanExecute(null) == true)
                PullToRefreshCommand.Execute(null);
        }
    }
}
