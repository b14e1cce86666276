using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.View
{
    /// <summary>
    /// GUI for managing the time series: the group tree and the time series list, whose columns are
    /// declared in the paired XAML.
    /// </summary>
    public partial class MonTimeSeriesControl : UserControl
    {
        public MonTimeSeriesControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
