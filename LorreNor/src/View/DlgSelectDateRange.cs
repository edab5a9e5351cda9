/*
 * Builds a hidden overlay dialog in code that lets the user pick a from date and a to date and
 * reports the choice through public callbacks. The constructor lays out the whole view tree once
 * and seeds both pickers. Callers assign OnOkClicked and OnCancelClicked, then call Show. The
 * button handlers hide the overlay and pass the picker values back. Hide and the handlers only
 * toggle visibility, so picked values survive between showings.
 */
using System;
using System.Linq;
using Plugin.XControlLib.UI;
using Xamarin.Forms;

namespace LorreNor.View
{
    public class DlgSelectDateRange : ContentView
    {
        private TreeView mTreeView;
        /// <summary>
        /// Receives the from and to picker dates, in that order, exactly as they stand. No ordering
        /// or range check is applied between them.
        /// </summary>
        public Action<DateTime, DateTime> OnOkClicked;
        /// <summary>
        /// Invoked after the cancel button has already hidden the dialog.
        /// </summary>
        public Action OnCancelClicked;
        private DatePicker pickerFrom;
        private DatePicker pickerTo;

        /// <summary>
        /// All construction happens here, so the pickers and buttons exist before any caller can
        /// touch the dialog.
        /// </summary>
        public DlgSelectDateRange()
        {
            CreateDialog();
        }

        /// <summary>
        /// Only flips visibility. The pickers keep whatever dates they last held; they are not
        /// reset to the defaults.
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
            // This fixed-size box (300 wide, 180 high) sets the dialog's size. Everything inside
            // it is laid out relative to it.
            var content = new AbsoluteLayout { HeightRequest = 180, WidthRequest = 300 };
            // The background belongs to this outer view, which covers the area behind the centred
            // dialog box.
            this.BackgroundColor = Color.FromHex("#C0808080");

            this.Padding = new Thickness(10, 0);
            // The dialog starts hidden, and Show must be called before it appears.
            this.IsVisible = false;

            // Centring this stack in both directions places the fixed-size box in the middle of
            // the overlay.
            var root = new StackLayout();
            root.VerticalOptions = LayoutOptions.Center;
            root.HorizontalOptions = LayoutOptions.Center;

            root.Children.Add(content);
            this.Content = root;


            var dialog = new Frame() { CornerRadius = 5 };
            dialog.BackgroundColor = Color.White;
            dialog.IsClippedToBounds = true;
            dialog.Padding = new Thickness(0, 0, 0, 0);

            // With AbsoluteLayoutFlags.All, the rectangle (0,0,1,1) is proportional, so the frame
            // fills the whole 300 by 180 box.
            content.Children.Add(dialog, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);


            var main = new StackLayout() { Orientation = StackOrientation.Vertical };
            main.HorizontalOptions = LayoutOptions.FillAndExpand;
            main.VerticalOptions = LayoutOptions.FillAndExpand;
            main.Padding = new Thickness(0, 0, 0, 0);

            dialog.Content = main;


            // Title bar row holding the localized heading label.
            main.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = GlobalStyle.ItemActiveGreen,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new Label()
                    {
                        TextColor=Color.White,
                        FontSize=13, Text = App.ResLoader["app_mapview_select_timerange"].Value, Margin=new Thickness(15,5,5,5), VerticalOptions=LayoutOptions.Center, HorizontalOptions=LayoutOptions.Start
                    }
                }
            });

            // The pickers are kept in fields because the OK handler reads their Date values when
            // it fires.
            this.pickerFrom = new DatePicker()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions= LayoutOptions.End,
                WidthRequest = 210,
                BackgroundColor =Color.Transparent,
                FontSize = (double)CommonFontSize.FONT_SIZE_13,
                HeightRequest = 40,
            };

            this.pickerTo = new DatePicker()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 210,
                BackgroundColor = Color.Transparent,
                FontSize = (double)CommonFontSize.FONT_SIZE_13,
                HeightRequest = 40,
            };
            // Label plus picker row for the start date. The next row has the same shape for the
            // end date.
            main.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 5, 0),
                Children =
                {
                    new Label(){ Text = App.ResLoader["app_mapview_from"].Value, FontSize = (double)CommonFontSize.FONT_SIZE_13,HorizontalOptions=LayoutOptions.Start, VerticalOptions=LayoutOptions.Center, WidthRequest=60, HorizontalTextAlignment=TextAlignment.Center },
                    pickerFrom
                }

            });
            main.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 5, 0),
                Children =
                {
                    new Label(){ Text = App.ResLoader["app_mapview_to"].Value, FontSize = (double)CommonFontSize.FONT_SIZE_13,HorizontalOptions=LayoutOptions.Start, VerticalOptions=LayoutOptions.Center, WidthRequest=60, HorizontalTextAlignment=TextAlignment.Center },
                    pickerTo
                }
                
            });

            var btnOk = new MyButton()
            {
                Text = App.ResLoader["app_public_ok"].Value,
                IconString = "\uF058",
                IconFontFamily = FontAwesomeUtils.GetFontFamily(),
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ItemActiveBlueClickable,
                TextColor = GlobalStyle.ItemActiveBlueClickable,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100
            };

            var btnCancel = new MyButton()
            {
                Text = App.ResLoader["app_public_cancel"].Value,
                IconString = "\uF05E",
                IconFontFamily = FontAwesomeUtils.GetFontFamily(),
                IconFontSize = GlobalStyle.ActionButtonIconFontSize,
                FontSize = GlobalStyle.OrderCellView_ActionButtonFontSize,
                IconColor = GlobalStyle.ActonButtonForceColor,
                TextColor = GlobalStyle.ActonButtonForceColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 30,
                MinimumWidthRequest = 100
            };

            // Half-unit line separating the picker rows from the button row.
            var split = new BoxView()
            {
                BackgroundColor = GlobalStyle.SplitLine,
                HeightRequest = 0.5,
                HorizontalOptions= LayoutOptions.FillAndExpand,
                VerticalOptions= LayoutOptions.Start
            };
            main.Children.Add(split);

            main.Children.Add(new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                Margin = new Thickness(10, 5, 5, 10),
                Children =
                {
                    btnOk, btnCancel
                }
            });


            // Cancel hides the dialog even when no callback is set. It has no catch, so an
            // exception from OnCancelClicked propagates, but the finally block still re-enables
            // the button.
            btnCancel.Clicked += (s, e) =>
            {
                try
                {
                    btnCancel.IsEnabled = false;
                    this.IsVisible = false;
                    if (this.OnCancelClicked != null)
                    {
                        OnCancelClicked();
                    }
                }
                finally
                {
                    btnCancel.IsEnabled = true;
                }
            };

            btnOk.Clicked += (s, e) =>
            {
                // Disabling the button before reading the dates blocks a second click while the
                // callback runs.
                btnOk.IsEnabled = false;
                try
                {
                    var date1 = pickerFrom.Date;
                    var date2 = pickerTo.Date;
                    // When OnOkClicked is unset, the dialog stays visible and nothing happens
                    // beyond the button flicker.
                    if (this.OnOkClicked != null)
                    {
                        this.IsVisible = false;
                        OnOkClicked(date1, date2);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown by the callback are only written to the console and are
                    // not rethrown.
                    System.Console.WriteLine(ex.ToString());
                }
                finally
                {
                    btnOk.IsEnabled = true;
                }
            };


            // Must run after both pickers are assigned above, or it would dereference null fields.
            LoadDefaultDates();
        }

        /// <summary>
        /// Seeds the range as midnight of the previous day through the current moment. For example,
        /// at 14:30 on day D, from is day D minus 1 at 00:00 and to is day D at 14:30. It runs only
        /// once, from the constructor.
        /// </summary>
        private void LoadDefaultDates()
        {
            pickerFrom.Date = DateTime.Now.AddDays(-1).Date;
            pickerTo.Date = DateTime.Now;
        }

    }
}
