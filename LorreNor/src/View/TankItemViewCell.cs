/*
 * Builds one row of a tank list, with every value label bound by property name to whatever object
 * the list assigns as this cell's BindingContext. The constructor creates the value labels first.
 * It then nests them in a vertical stack of five horizontal rows: name; update time and level;
 * volume and pressure; medium and temperature; address. Each value sits beside a caption whose
 * text is read from App.ResLoader once, when the cell is built. Captions are plain text rather
 * than bindings, so only the bound values change when the list rebinds or reuses the cell.
 */
using LorreNor.Model;
using Xamarin.Forms;

namespace LorreNor.View
{
    /// <summary>
    /// The cell keeps no data of its own; everything it shows comes through the inherited
    /// BindingContext.
    /// </summary>
    public class TankItemViewCell : ViewCell
    {
        /// <summary>
        /// These fields exist so the constructor can bind each label and then place it in the
        /// layout below.
        /// </summary>
        Label txtTankName;

        Label txtLiquidLevel;
        Label txtLastOnline;

        Label txtLiquidVolume;

        Label txtCurAddress;

        Label txtPressure;

        Label txtTemperature;

        Label txtCurMedium;

        StackLayout mainLayout;
        public TankItemViewCell()
        {
            // Binding paths are plain strings, so renaming the matching model property still
            // compiles but leaves this label empty; keep every path here in step with the bound
            // item's property names.
            txtTankName = new Label { FontSize = 12f, FontAttributes = FontAttributes.Bold, TextColor = Color.Black, HorizontalOptions = LayoutOptions.FillAndExpand };
            txtTankName.SetBinding(Label.TextProperty, "tankName");

            // A fixed width of 70 gives pressure, temperature and medium values the same width in
            // every row, so they line up as columns down the list.
            txtPressure = new Label { FontSize = 12, TextColor = Color.Black, WidthRequest = 70 };
            txtTemperature = new Label { FontSize = 12, TextColor = Color.Black, WidthRequest = 70 };
            txtCurMedium = new Label { FontSize = 12, TextColor = Color.Black, WidthRequest = 70 };
            txtPressure.SetBinding(Label.TextProperty, "CurPressureMPa");//压力
            txtTemperature.SetBinding(Label.TextProperty, "CurTemperature");//温度
            txtCurMedium.SetBinding(Label.TextProperty, "CurMediumType");//介质类型

            // Red is only the starting color; the TextColor binding below replaces it with the
            // item's levelTypeColor once a context is set.
            txtLiquidLevel = new Label { FontSize = 12, TextColor = Color.Red, WidthRequest = 60 };
            txtLiquidLevel.SetBinding(Label.TextProperty, "levelTypeString");
            txtLiquidLevel.SetBinding(Label.TextColorProperty, "levelTypeColor");

            // FillAndExpand lets these gray values take up the space between the left caption and
            // the right-hand column.
            txtLastOnline = new Label { FontSize = 12, HorizontalOptions = LayoutOptions.FillAndExpand, TextColor = Color.FromHex("#757575") };
            txtLastOnline.SetBinding(Label.TextProperty, "lastOnline");

            txtLiquidVolume = new Label { FontSize = 12, HorizontalOptions = LayoutOptions.FillAndExpand, TextColor = Color.FromHex("#757575") };
            txtLiquidVolume.SetBinding(Label.TextProperty, "liquidVolume");



            txtCurAddress = new Label { FontSize = 12, HorizontalOptions = LayoutOptions.FillAndExpand, TextColor = Color.FromHex("#757575") };
            txtCurAddress.SetBinding(Label.TextProperty, "CurAddress");

            // The right-hand stacks use EndAndExpand with WidthRequest 130 to sit at the row's
            // end. For example, a 45-wide caption plus the 60-wide level label plus the default
            // spacing of 6 gives 111, and a 50-wide caption plus a 70-wide value gives 126, both
            // within 130.
            mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(5, 5, 5, 5),
                Children =
                {
                    new StackLayout
                    {
                        // The name row holds only the bold tank name, so it can span the full
                        // width.
                        Orientation = StackOrientation.Horizontal,
                        Children={txtTankName }
                    },
                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                          Children =
                          {
                          new Label { Text = App.ResLoader["app_pagetabtanklist_update"].Value,WidthRequest=45,FontSize = 12 },txtLastOnline,
                              new StackLayout
                              {
                                  Orientation = StackOrientation.Horizontal,
                                  HorizontalOptions = LayoutOptions.EndAndExpand,
                                  WidthRequest=130,
                                  Children =
                                  {
                                      new Label { Text = App.ResLoader["app_pagetabtanklist_lliquid_level"].Value,WidthRequest=45,FontSize = 12 },txtLiquidLevel

                                  }
                              }
                          }
                    },
                     new StackLayout
                     {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                          Children =
                          {
                          new Label { Text = App.ResLoader["app_pagetabtanklist_volume"].Value,WidthRequest=45,FontSize = 12 },txtLiquidVolume,
                               new StackLayout
                              {
                                  Orientation = StackOrientation.Horizontal,
                                  HorizontalOptions = LayoutOptions.EndAndExpand,
                                  WidthRequest=130,
                                  Children =
                                  {
                                      new Label { Text = App.ResLoader["app_pagetabtanklist_pressure"].Value,WidthRequest=50,FontSize = 12 },txtPressure
                                  }
                              }
                          }
                     },
                              new StackLayout
                              {
                                  Orientation = StackOrientation.Horizontal,
                                  HorizontalOptions = LayoutOptions.FillAndExpand,
                                  Children =
                                  {
                                      new Label { Text = App.ResLoader["app_pagetabtanklist_media"].Value,WidthRequest=45,FontSize = 12 },txtCurMedium,
                                       new StackLayout
                                      {
                                          Orientation = StackOrientation.Horizontal,
                                          HorizontalOptions = LayoutOptions.EndAndExpand,
                                          WidthRequest=130,
                                          Children =
                                          {
                                              new Label { Text = App.ResLoader["app_pagetabtanklist_temp"].Value,WidthRequest=50,FontSize = 12 },txtTemperature
                                          }
                                      }

                                  }
                              },

                    new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children={new Label{Text=App.ResLoader["app_pagetabtanklist_addr"].Value,WidthRequest=45, FontSize =12 }, txtCurAddress }
                    }
                }
            };

            // Assigning View is what makes the cell render; without it the row would show nothing.
            View = mainLayout;
        }
    }
}
