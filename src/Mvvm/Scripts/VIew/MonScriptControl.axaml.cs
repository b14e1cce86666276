/*
 * Code-behind for an Avalonia user control whose constructor loads its matching markup through the
 * XAML loader.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.VIew
{
    public partial class MonScriptControl : UserControl
    {
        #region Constructors

        public MonScriptControl()
        {
            // Runs in the constructor so controls declared in markup exist once construction
            // returns.
            InitializeComponent();
        }

        #endregion

        #region Private Methods

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }


        #endregion
    }
}
