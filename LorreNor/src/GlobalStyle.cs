/*
 * Central palette, sizes and small view factories so list cells and forms share one look; the
 * factories read the static colors and sizes declared above them, so changing a constant restyles
 * the views they build.
 */
using Xamarin.Forms;

namespace LorreNor
{
    public class GlobalStyle
    {

        public static readonly int PageNum = 15;

        public static readonly Color ActonButtonForceColor = Color.FromHex("#6a7c8b");
        public static readonly int ActionButtonIconFontSize = 15;

        public static readonly int OrderCellRowHeightWithButtons = 115;
        public static readonly int OrderCellRowHeightWithoutButtons = 90;

        public static readonly Color ListViewBackgroundColor = Color.FromHex("#f5f6f6");
        public static readonly Color ListViewCellBackgroundColor = Color.FromHex("#ffffff");
        public static readonly Color ListViewSplitColor = Color.FromHex("#dedede");

        public static readonly Color SplitLine = 
            Color.FromHex("#e5e5e5");
        public static readonly Color ItemActiveGreen =
            Color.FromHex("#30be9b");
        public static readonly Color ItemActiveGreenBg =
            Color.FromHex("#e3f7f2");
        public static readonly Color IconButtonColor =
            Color.FromHex("#46cbaa");
        public static readonly Color ItemActiveBlueClickable =
            Color.FromHex("#3279e3");
        public static readonly Color LabelInCellViewColorGray =
            Color.FromHex("#666666");
        public static readonly Color EntityForceColor =
            Color.FromHex("#666666");
        public static readonly Color EntityBackgroundColor = 
            Color.FromHex("#f4f7f7");
        public static readonly Color PlaceholderColor =
            Color.FromHex("#b4b4b4");

        public static readonly int OrderCellView_TitleFontSize = 15;
        public static readonly int OrderCellView_SubTitleFontSize = 13;
        public static readonly int OrderCellView_MiniTitleFontSize = 11;
        public static readonly int OrderCellView_ActionButtonFontSize = 13;

        public static readonly int HeightOfNormalInputer = 30;
        public static readonly int FontSizeOfNormalInputer = 13;
        public static readonly int FontSizeOfNormalButton = 14;

        public static readonly int HeightOfNormalButton = 35;

        /// <summary>
        /// Builds a 30-unit-high entry on the light gray entry background with 5-unit margins on
        /// every side; only the font size varies, defaulting to 13.
        /// </summary>
        public static Plugin.XControlLib.UI.MyEntryNormal CreateItemEntry(int fontSize = 13)
        {
            var entry = new Plugin.XControlLib.UI.MyEntryNormal();
            entry.HeightRequest = HeightOfNormalInputer;
            entry.BackgroundColor = EntityBackgroundColor;
            entry.TextColor = EntityForceColor;
            entry.FontSize = fontSize;
            entry.HorizontalOptions = LayoutOptions.FillAndExpand;
            entry.Margin = new Thickness(5, 5, 5, 5);
            return entry;
        }

        public static Xamarin.Forms.View CreateItemLabelLayout(string title, double marginLeft = 0, double titleFontSize = 12, Color? titleColor = null)
        {
            var titleColorTemp = LabelInCellViewColorGray;
            // A null titleColor keeps the default gray #666666; Color is a struct, so the nullable
            // parameter is what lets callers express no choice.
            if (titleColor.HasValue)
            {
                titleColorTemp = titleColor.Value;
            }

            // Lays out an 8×8 bullet image followed by the title label in one row; marginLeft is
            // applied only to the bullet, and since it leads the row it indents the label too.
            var layoutTitle = new StackLayout() { Orientation = StackOrientation.Horizontal };
            layoutTitle.Children.Add(new Image()
            {
                Source = "icon_samll_ellipse.png",
                HeightRequest = 8,
                WidthRequest = 8,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(marginLeft, 0d, 0d, 0d)
            });
            layoutTitle.Children.Add(new Label()
            {
                Text = title,
                FontSize = titleFontSize,
                TextColor = titleColorTemp
            });

            return layoutTitle;
        }

        public static Xamarin.Forms.View CreateSplitLine()
        {
            var line = new BoxView();
            line.HorizontalOptions = LayoutOptions.FillAndExpand;
            // A 0.5-unit-high box filling the width serves as a hairline divider; the margin is
            // left 10 and bottom 10, so the line starts inset and leaves space below it.
            line.HeightRequest = 0.5;
            line.BackgroundColor = SplitLine;
            line.Margin = new Thickness(10, 0, 0, 10);
            return line;
        }
    }


}
