/*
 * Lets the user replace or clear a MonX509Bundle property of the selected object. The usePfx flag
 * fixes the mode for the whole instance. PFX files are loaded with their password into a private
 * bundle, and other certificate files into a public bundle. The import and reset commands are
 * created after the base wiring, and both write through the inherited Value setter, which handles
 * the model write and its errors.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Security;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerSslViewModel<TSource> : MonPropertyViewerInputControlViewModel<TSource, MonX509Bundle>, IMonPropertyViewerSslViewModel
    {
        private readonly bool _usePfx;
        private ICommand _importCustomCaCommand;
        private ICommand _resetCustomCaCommand;
        private ICommand _viewCustomCaCommand;

        public override void Dispose()
        {
            base.Dispose();

            // The null-conditional calls cover commands that were never created.
            ImportCustomCaCommand?.DisposeCommand();
            ResetCustomCaCommand?.DisposeCommand();
            ViewCustomCaCommand?.DisposeCommand();
        }

        public MonPropertyViewerSslViewModel(bool usePfx)
        {
            _usePfx = usePfx;
        }

        protected override void InitializeCore(MonInputPropertyAccessor<TSource, MonX509Bundle> model)
        {
            base.InitializeCore(model);

            ImportCustomCaCommand = ReactiveCommand.CreateFromTask(async () => await ImportCustomCaHandler());
            // Reset is enabled only while Value is not null, re-evaluated on each change of Value.
            ResetCustomCaCommand = ReactiveCommand.Create(() => ResetCaCertificate(), this.WhenAnyValue(x => x.Value).Select(x => x != null));
        }

        protected override MonX509Bundle DefaultValue => default;

        public async Task ImportCustomCaHandler()
        {
            var ofdsvm = new MonOpenSaveDialogViewModel();
            // The file filter follows the mode chosen in the constructor.
            ofdsvm.Filters = _usePfx ? MonAdminUtils.GetPfxFileFilters() : MonAdminUtils.GetCrtFileFilters();
            ofdsvm.Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile;

            if (await MonInteractions.ShowOpenSaveDialog.Handle(ofdsvm) == MonMessageBoxResult.OK)
            {
                try
                {
                    MonMessageBoxViewModel inputPasswordViewModel = null;

                    if (_usePfx)
                    {
                        inputPasswordViewModel = MonMessageBoxViewModel.InputPassword(Resources.Text_PropertyViewerSsl_PleaseEnterCertificatePassword, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxImage.Question);
                        // Cancelling the password prompt aborts the import without touching Value.
                        if (await MonInteractions.ShowMessageBox.Handle(inputPasswordViewModel) != MonMessageBoxResult.OK)
                        {
                            return;
                        }
                    }

                    // Only the first chosen file is used. In PFX mode the certificate is opened
                    // with the entered password and the Exportable flag, and the password is also
                    // passed to the bundle; a wrong password makes the constructor throw into the
                    // catch below.
                    var newx509 = _usePfx switch
                    {
                        true => MonX509Bundle.CreatePrivate(new X509Certificate2(ofdsvm.FileNames[0], inputPasswordViewModel.Password, X509KeyStorageFlags.Exportable), inputPasswordViewModel.Password),
                        _ => MonX509Bundle.CreatePublic(new X509Certificate2(ofdsvm.FileNames[0])),
                    };

                    // A failing model write is caught inside the Value setter and shown as a field
                    // error, not by the message box below.
                    Value = newx509;
                }
                catch (Exception e)
                {
                    // Failures reading the file or building the bundle appear in an error box with
                    // the exception message, and Value keeps its previous content.
                    _ = await MonInteractions.ShowMessageBox.Handle(
                        MonMessageBoxViewModel.Show(
                            string.Format(Resources.Error_ImportServerCertificateHandler_Failed_to_import_server_certificate, e.Message),
                            MonBrandingUtils.FULL_APPLICATION_NAME,
                            MonMessageBoxButton.OK,
                            MonMessageBoxImage.Error
                        )
                    );
                }
            }
        }

        public ICommand ImportCustomCaCommand
        {
            get => _importCustomCaCommand;
            private set => this.RaiseAndSetIfChanged(ref _importCustomCaCommand, value);
        }

        public void ResetCaCertificate()
        {
            // Goes through the Value setter, so the selected source is cleared too when one
            // exists.
            Value = default;
        }

        public ICommand ResetCustomCaCommand
        {
            get => _resetCustomCaCommand;
            private set => this.RaiseAndSetIfChanged(ref _resetCustomCaCommand, value);
        }

        public ICommand ViewCustomCaCommand
        {
            get => _viewCustomCaCommand;
            private set => this.RaiseAndSetIfChanged(ref _viewCustomCaCommand, value);
        }

        /// <summary>
        /// Exposes the import mode to the view.
        /// </summary>
        public bool UsePfx => _usePfx;
    }
}
