/*
 * Code-behind for an Avalonia user control whose only work is loading its XAML markup when the
 * control is built.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Data.Converters;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Tags.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace;
using Briretec.Mos.Administrator.Properties;
using ReactiveUI;
using Briretec.Mos.Stores;
using Briretec.Mos.Client.Data;
using Briretec.Mos.Administrator.Controls;

namespace Briretec.Mos.Administrator.Mvvm.Tags.View 
{
    /// <summary>
    /// GUI for managing a tag collection.
    /// </summary>
    public partial class MonTagsControl : UserControl 
    {
        /// <summary>
        /// Construction does nothing but load the markup, so child controls exist once the
        /// constructor returns.
        /// </summary>
        public MonTagsControl() {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads this instance's XAML and fills in its visual tree; it must run before any child
        /// control is used.
        /// </summary>
        private void InitializeComponent() {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
