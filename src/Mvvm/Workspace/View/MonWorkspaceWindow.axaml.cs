/*
 * Hosts the workspace view model and, during its construction, registers itself as the handler of
 * the workspace's dialog interactions, passing itself as owner. Each RegisterHandler call returns
 * a disposable, and all are gathered in one CompositeDisposable so OnClosed can remove them
 * together. Most interactions go to shared static handlers in MonInteractions; the edit-connection
 * one goes to the connection settings window's handler, and the activation wizard is built inline.
 */
using System;
using System.Reactive.Disposables;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.View;
using Briretec.Mos.Administrator.Mvvm.Connection.View;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.View
{
    /// <summary>
    /// Window of the administrative workspace. While it is open it answers every dialog
    /// interaction of the workspace, so the dialogs open over it.
    /// </summary>
    public partial class MonWorkspaceWindow : ReactiveWindow<MonWorkspaceViewModel>
    {
        /// <summary>
        /// Filled only in the constructor and disposed only in OnClosed.
        /// </summary>
        private readonly CompositeDisposable _handlers = new CompositeDisposable();

        public MonWorkspaceWindow()
        {
            InitializeComponent();

            // ReactiveUI tries the most recently registered handler first, so from here until
            // close this window answers these interactions ahead of any handler registered
            // earlier.
            _handlers.Add(MonInteractions.ShowMessageBox.RegisterHandler(inter => MonInteractions.ShowMessageBoxHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowOpenSaveDialog.RegisterHandler(inter => MonInteractions.ShowOpenSaveDialogHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowSingleSelectionTreeDialog.RegisterHandler(inter => MonInteractions.ShowSingleSelectionTreeDialogHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowConverterEditorDialog.RegisterHandler(inter => MonInteractions.ShowConverterEditorDialogHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowTagAddressEditorWindow.RegisterHandler(inter => MonInteractions.ShowTagAddressEditorWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowEditorTemplateWindow.RegisterHandler(inter => MonInteractions.ShowEditorTemplateWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowValueWriterWindow.RegisterHandler(inter => MonInteractions.ShowValueWriterWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowTimeSeriesAddressEditorWindow.RegisterHandler(inter => MonInteractions.ShowTimeSeriesAddressEditorWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowOpcUaImportWindow.RegisterHandler(inter => MonInteractions.ShowOpcUaImportWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowPasswordBoxWindow.RegisterHandler(inter => MonInteractions.ShowPasswordBoxWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowAboutWindow.RegisterHandler(inter => MonInteractions.ShowAboutWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowObjectProperties.RegisterHandler(inter => MonInteractions.ShowObjectPropertiesWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowEditConnectionWindow.RegisterHandler(inter => MonEditConnectionSettingsWindow.ShowEditConnectionWindowHandler(this, inter)));
            // The wizard gets the interaction's input as DataContext and is shown modally over
            // this window; the handler awaits it, so the interaction's output is set only when the
            // wizard closes, to the bool it returns.
            _handlers.Add(MonInteractions.ShowActivationWizardWindow.RegisterHandler(async inter =>
            {
                var wizardWindow = new MonActivationWizardWindow()
                {
                    DataContext = inter.Input,
                };

                inter.SetOutput(await wizardWindow.ShowDialog<bool>(this));
            }));
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// The handlers are given back, so the connection manager answers the interactions again.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Runs after base.OnClosed, so the registrations stay in place during the base close
            // and are all removed by this one call.
            _handlers.Dispose();
        }
    }
}
