/*
 * Code-behind for a user control that loads its XAML layout at construction and exposes the
 * property viewer view model it presents as a bindable styled property.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.View
{
    public partial class MonFullViewerControl : UserControl
    {
        public MonFullViewerControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Registered under the name "PropertyViewer", so XAML bindings and styles can target it;
        /// the CLR wrapper below only forwards to GetValue and SetValue.
        /// </summary>
        public static readonly StyledProperty<IMonPropertyViewerViewModel>
            PropertyViewerProperty = AvaloniaProperty.Register<MonFullViewerControl, IMonPropertyViewerViewModel>("PropertyViewer");

        public IMonPropertyViewerViewModel PropertyViewer
        {
            get => GetValue(PropertyViewerProperty);
            set => SetValue(PropertyViewerProperty, value);
        }
    }
}
