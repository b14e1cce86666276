/*
 * Code-behind for a user control that loads its XAML and exposes a single property page view model
 * as a bindable styled property.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.View
{
    public partial class MonSingleViewerControl : UserControl
    {
        public MonSingleViewerControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Registered as "Page" for XAML bindings; the wrapper below only forwards to GetValue and
        /// SetValue.
        /// </summary>
        public static readonly StyledProperty<MonPropertyPageViewModel>
            PageProperty = AvaloniaProperty.Register<MonSingleViewerControl, MonPropertyPageViewModel>("Page");

        public MonPropertyPageViewModel Page
        {
            get => GetValue(PageProperty);
            set => SetValue(PageProperty, value);
        }
    }
}
