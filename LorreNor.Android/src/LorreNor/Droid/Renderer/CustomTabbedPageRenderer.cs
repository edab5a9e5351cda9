/*
 * Replaces the built-in Android renderer for every TabbedPage so that bottom tabs always show
 * their titles and do not shift. After the base renderer has built its native views,
 * OnElementChanged uses FindChildOfType to search the view tree for the first bottom navigation
 * menu view. It then forces labeled mode, rebuilds the menu, turns off shifting on each item,
 * reapplies each item's checked state and refreshes the menu view.
 */
using Android.Content;
using Android.Support.Design.BottomNavigation;
using Android.Support.Design.Internal;
using Android.Views;
using LorreNor.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

//在项目根目录下创建：LorreNor.Droid/Renderer/CustomTabbedPageRenderer.cs文件
//使用我们自定义的这个Renderer，覆盖之前Xamarin.Froms内置的那个Renderer。
[assembly: ExportRenderer(typeof(TabbedPage), typeof(CustomTabbedPageRenderer))]
namespace LorreNor.Droid.Renderer
{
    /// <summary>
    /// 扩展重写TabbedPage，支持在底部Tab中显示超过3个以上不被折叠和Title显示。
    /// </summary>
    public class CustomTabbedPageRenderer : TabbedPageRenderer
    {
        public CustomTabbedPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);

            // The search runs after the base call because that call creates the native views. A
            // missing or empty ViewGroup leaves the default tab layout untouched.
            if (ViewGroup != null && ViewGroup.ChildCount > 0)
            {
                var bottomNavigationView = FindChildOfType<Android.Support.Design.Internal.BottomNavigationMenuView>(ViewGroup);

                if (bottomNavigationView != null)
                {
                    bottomNavigationView.LabelVisibilityMode = LabelVisibilityMode.LabelVisibilityLabeled;
                    // Rebuilding makes the new label mode take effect. The loop below must come
                    // after it because it works on the rebuilt item views.
                    bottomNavigationView.BuildMenuView();

                    for (int i = 0; i < bottomNavigationView.ChildCount; i++)
                    {
                        var child = bottomNavigationView.GetChildAt(i) as BottomNavigationItemView;
                        if (child != null)
                        {
                            child.SetShifting(false);
                            // Syncs each item's visual checked state with its menu item's checked
                            // flag after the rebuild.
                            child.SetChecked(child.ItemData.IsChecked);
                        }
                    }

                    // Skipped when the rebuild produced no item views.
                    if (bottomNavigationView.ChildCount > 0)
                        bottomNavigationView.UpdateMenuView();
                }
            }
        }


        /// <summary>
        /// Depth-first search that checks each child before descending into it, so it returns the
        /// first match in child order. It returns null for a null or empty group, or when nothing
        /// matches.
        /// </summary>
        T FindChildOfType<T>(ViewGroup viewGroup) where T : Android.Views.View
        {
            if (viewGroup == null || viewGroup.ChildCount == 0)
                return null;

            for (int i = 0; i < viewGroup.ChildCount; i++)
            {
                var childView = viewGroup.GetChildAt(i);
                var namedView = childView as T;
                if (namedView != null)
                    return namedView;

                if (!(childView is ViewGroup))
                    continue;

                var childViewGroup = childView as ViewGroup;
                var result = FindChildOfType<T>(childViewGroup);
                if (result != null)
                    return result;
            }

            return null;
        }
    }
}
