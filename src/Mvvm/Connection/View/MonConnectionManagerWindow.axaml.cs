using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Workspace.View;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Connection.View
{
    /// <summary>
    /// Main window: the saved connections. It answers the message box, edit-connection and
    /// workspace interactions while no workspace has its own handlers; closing it ends the
    /// application.
    /// </summary>
    public partial class MonConnectionManagerWindow : ReactiveWindow<MonConnectionManagerViewModel>
    {
        private readonly CompositeDisposable _handlers = new CompositeDisposable();

        public MonConnectionManagerWindow()
        {
            InitializeComponent();

            _handlers.Add(MonInteractions.ShowMessageBox.RegisterHandler(inter => MonInteractions.ShowMessageBoxHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowEditConnectionWindow.RegisterHandler(inter => MonEditConnectionSettingsWindow.ShowEditConnectionWindowHandler(this, inter)));
            _handlers.Add(MonInteractions.ShowWorkspaceWindow.RegisterHandler(ShowWorkspaceWindowHandler));
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Opens the workspace of a connected client and completes when the workspace is closed;
        /// closing it disposes its view model, which disconnects the client.
        /// </summary>
        private async Task ShowWorkspaceWindowHandler(IInteractionContext<MonAdminClient, uint> inter)
        {
            var viewModel = new MonWorkspaceViewModel();
            // The bound must be set before initialization, which checks it.
            viewModel.SetBound((MonConnectionManagerViewModel)DataContext);
            viewModel.Initialize(inter.Input);

            var closed = new TaskCompletionSource<uint>();
            var workspaceWindow = new MonWorkspaceWindow()
            {
                DataContext = viewModel,
            };
            workspaceWindow.Closed += (sender, args) =>
            {
                viewModel.Dispose();
                closed.TrySetResult(0);
            };
            workspaceWindow.Show();

            inter.SetOutput(await closed.Task);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _handlers.Dispose();

            // The application runs until it is shut down explicitly, so closing the connection
            // manager ends it here.
            (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.Shutdown();
        }
    }
}
