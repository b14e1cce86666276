/*
 * Code-behind for an Avalonia user control whose constructor loads its markup through
 * AvaloniaXamlLoader and adds no other logic.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.SslCertificates.View
{
    public partial class MonSslClientCertificatesControl : UserControl
    {
        public MonSslClientCertificatesControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
