// Stand-in for the OxyPlot.Xamarin.Forms package (not served here): the view that shows an
// OxyPlot model. The model is OxyPlot.Core's own; the phone played here prints its series.
using Xamarin.Forms;

namespace OxyPlot.Xamarin.Forms
{
    public class PlotView : View
    {
        public static readonly BindableProperty ModelProperty = BindableProperty.Create(nameof(Model), typeof(PlotModel), typeof(PlotView), null);

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }
    }
}
