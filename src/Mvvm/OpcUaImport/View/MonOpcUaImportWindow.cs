/*
 * Code-behind for the OPC UA import window, a reactive window over the import view model. While
 * the window is active, it handles message-box and open/save-dialog interactions and shows them
 * over itself. The close button's click handler closes the window.
 */
using Avalonia.ReactiveUI;
using ReactiveUI;
using System;
using Avalonia.Markup.Xaml;
using Avalonia.Interactivity;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.View
{
    public partial class MonOpcUaImportWindow : ReactiveWindow<MonOpcUaImportViewModel>
    {
        public MonOpcUaImportWindow()
        {
            InitializeComponent();

            // Both handlers are registered on activation and disposed through d on deactivation.
            // Requests raised while the window is inactive are therefore not handled here.
            this.WhenActivated(d =>
            {
                d(MonInteractions.ShowMessageBox.RegisterHandler(async interaction => 
                {
                    await MonInteractions.ShowMessageBoxHandler(this, interaction);
                }));

                d(MonInteractions.ShowOpenSaveDialog.RegisterHandler(async interaction => 
                {
                    await MonInteractions.ShowOpenSaveDialogHandler(this, interaction);
                }));
            });
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }
        
        private void ButtonCloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
