/*
 * A generic base document that lists a model's X.509 certificates and lets the user import,
 * export, view, trust and reject them. InitializeCore asks the subclass for a collection view
 * model, binds it to this document and wires five reactive commands. Export and View are enabled
 * by the collection's current item, while Trust and Reject are enabled by that item's live
 * IsTrusted value. The handlers themselves act on SelectedItems. FillToolbar wraps the command
 * instances present when it runs into four buttons, so it depends on InitializeCore having
 * assigned them. Import hands new certificates to the abstract AddCertificates, and export writes
 * each selected certificate as a DER file into a chosen directory.
 */
namespace Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel
{
    using Avalonia.Controls;
    using Briretec.Common.Utils;
    using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
    using Briretec.Mos.Administrator.Mvvm.Common;
    using Briretec.Mos.Administrator.Mvvm.Interactions;
    using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
    using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
    using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
    using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
    using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
    using Briretec.Mos.Administrator.Properties;
    using Briretec.Mos.Administrator.Utils;
    using Briretec.Mos.Core.Utils;
    using Briretec.Mos.Core.Security;
    using Org.BouncyCastle.Security;
    using ReactiveUI;
    using System;
    using System.IO;
    using System.Linq;
    using System.Collections.Generic;
    using System.Reactive.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Briretec.Mos.Core.ObjectModel;
    using Briretec.Mos.Core.OpcUa;
    using MoreLinq;

    /// <summary>
    /// Client certificates document view model.
    /// </summary>
    public abstract class MonSslCertificatesDocumentViewModel<TCertificateCollection, TModel> : MonDocumentViewModel<TModel>, IMonKnownViewModel<object>, IMonSslCertificatesDocumentViewModel
        where TCertificateCollection : MonSslCertificateCollectionViewModel<TModel>
        where TModel : IMonX509CertificateOwner, IMonSummaryTrackingObject, IMonHierarchicalNode<MonX509Certificate>
    {
        /// <summary>
        /// Export the currently selected certificates to DER format.
        /// </summary>
        private ICommand _exportCertificateCommand;

        /// <summary>
        /// View the currently selected certificate.
        /// </summary>
        private ICommand _viewCertificateCommand;

        /// <summary>
        /// Trust the currently selected certificate.
        /// </summary>
        private ICommand _trustRejectCommand;

        /// <summary>
        /// Reject the currently selected certificate.
        /// </summary>
        private ICommand _rejectCommand;

        /// <summary>
        /// Import certificate to trusted store.
        /// </summary>
        private ICommand _importCertificateCommand;

        /// <summary>
        /// Certificate collection.
        /// </summary>
        private MonSslCertificateCollectionViewModel<TModel> _certificateCollection;

        /// <summary>
        /// Dispose the document resources.
        /// </summary>
        public override void Dispose()
        {
            // The collection is disposed after the base. The null-conditional covers a document
            // disposed before InitializeCore assigned it.
            base.Dispose();

            // Dispose certificate collection.
            CertificateCollection?.Dispose();
        }

        /// <summary>
        /// Initialize core.
        /// </summary>
        /// <param name="model">Document model.</param>
        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            // The cast from TCertificateCollection to its base type always holds because of the
            // generic constraint. The collection is bound to this document before it is
            // initialized with the same model.
            CertificateCollection = (MonSslCertificateCollectionViewModel<TModel>)CreateCollectionViewModel(model);
            CertificateCollection.SetBound(this);
            CertificateCollection.Initialize(model);

            // Export and View are enabled only while the collection has a current item; they turn off again
            // as soon as CurrentItem becomes null.
            var canPerformActions = CertificateCollection.WhenAnyValue(x => x.CurrentItem, (IMonCollectionItemViewModelBase x) => x != null);

            // Import is given no can-execute observable, so it stays enabled regardless of
            // selection.
            ImportCertificateCommand = ReactiveCommand.CreateFromTask(async () => { await ImportCertificateHandler(); });
            ExportCertificateCommand = ReactiveCommand.CreateFromTask(async () => { await ExportCertificateHandler(); }, canPerformActions);
            ViewCertificateCommand = ReactiveCommand.Create(ViewCertificateHandler, canPerformActions);

            // This emits the IsTrusted value of the current item's certificate. It emits null when
            // there is no current item or its model is not a MonX509Certificate. Switch drops the
            // subscription to the previous certificate each time CurrentItem changes, so only the
            // current one drives the buttons.
            var currentSelectedUa = CertificateCollection.WhenAnyValue(
                x => x.CurrentItem)
                .Select(x => x?.UnknownModel is MonX509Certificate certificate
                    ? certificate.WhenAnyValue(y => y.IsTrusted, y => (bool?)y)
                    : Observable.Return<bool?>(null)).Switch();

            // The value false gives !false = true, so Trust is enabled. True gives false, and null
            // gives null ?? false = false. Trust is therefore enabled only for a current
            // certificate that is not yet trusted.
            TrustCommand = ReactiveCommand.Create(
                TrustHandler,
                currentSelectedUa.Select(x => !x ?? false));

            // Reject is enabled only when the current certificate's IsTrusted is true; a null
            // value maps to false.
            RejectCommand = ReactiveCommand.Create(
                RejectHandler,
                currentSelectedUa.Select(x => x ?? false));
        }

        /// <summary>
        /// Fill the document toolbar.
        /// </summary>
        /// <param name="toolbar">Toolbar elements.</param>
        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
        {
            base.FillToolbar(toolbar);

            // Each button is bound to this document and fed a single-value observable holding the
            // command as it is at this moment.
            var importButton = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_Import_dot,
                Icon = MonAdminConstants.IconCertificate16,
                ActionIcon = MonAdminConstants.IconImportAction16
            };
            importButton.SetBound(this);
            importButton.Initialize(Observable.Return(ImportCertificateCommand));
            toolbar.Add(importButton);

            var exportButton = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_Export_dot,
                Icon = MonAdminConstants.IconCertificate16,
                ActionIcon = MonAdminConstants.IconExportAction16
            };
            exportButton.SetBound(this);
            exportButton.Initialize(Observable.Return(ExportCertificateCommand));
            toolbar.Add(exportButton);

            var trustButton = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_Trust,
                Icon = MonAdminConstants.IconStatusOk16
            };
            trustButton.SetBound(this);
            trustButton.Initialize(Observable.Return(TrustCommand));
            toolbar.Add(trustButton);

            var rejectButton = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_Reject,
                Icon = MonAdminConstants.IconStatusAlert16
            };
            rejectButton.SetBound(this);
            rejectButton.Initialize(Observable.Return(RejectCommand));
            toolbar.Add(rejectButton);
        }

        /// <summary>
        /// Create collection view model instance.
        /// </summary>
        protected abstract TCertificateCollection CreateCollectionViewModel(TModel model);

        /// <summary>
        /// Get certificate collection.
        /// </summary>
        protected abstract IEnumerable<MonX509Certificate> GetCertificates(TModel model);

        /// <summary>
        /// Add certificates to model.
        /// </summary>
        protected abstract void AddCertificates(TModel model, IEnumerable<X509Certificate2> certificates,
            IEnumerable<bool> trusted);

        /// <summary>
        /// Handler of <see cref="ImportCertificateCommand" />.
        /// </summary>
        private async Task ImportCertificateHandler()
        {
            var dialog = new MonOpenSaveDialogViewModel
            {
                Filters = MonAdminUtils.GetCrtFileFilters(),
                Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile,
                AllowMultiple = true
            };

            var res = await MonInteractions.ShowOpenSaveDialog.Handle(dialog);

            // Any dialog result other than OK cancels the import before any file is read.
            if (res != MonMessageBoxResult.OK)
                return;

            var resText = string.Empty;
            var validCertificates = new List<X509Certificate2>();

            // If Model exposes no collection, certsCollection is null and only duplicates within
            // this batch are filtered out.
            var certsCollection = ((IMonHierarchicalNodeInternal<MonThumbprintId, MonX509Certificate>)Model).Collection;

            foreach (var param in dialog.FileNames)
            {
                try
                {
                    // Loading, parsing or reading the thumbprint can throw for a file. The catch
                    // records that file's name and moves on to the next file.
                    var cert = new X509Certificate2(param);
                    var thumbprint = new MonThumbprintId(cert.Thumbprint);
                    // A file whose thumbprint matches one already accepted in this batch, or one
                    // already in the model, is skipped without any message. For example, picking
                    // the same file twice adds it once.
                    var alreadyPresent = validCertificates.FirstOrDefault(x => string.Equals(x.Thumbprint, cert.Thumbprint, StringComparison.Ordinal)) != null;
                    if (certsCollection?.GetItemById(thumbprint) == null && !alreadyPresent)
                        validCertificates.Add(cert);
                }
                catch (Exception)
                {
                    // Each failure appends a newline and the bare file name. For example, two bad
                    // files give "\na.crt\nb.crt", which is formatted into the error text.
                    resText += Environment.NewLine;
                    resText += Path.GetFileName(param);
                }
            }

            // The error box is awaited before valid certificates are added, so a partial failure
            // still imports the good files afterwards.
            if (resText != string.Empty)
            {
                var box = MonMessageBoxViewModel.Show(
                    string.Format(Resources.Text_CertificatesDocument_FollowingCertificatesCould,
                        resText),
                    MonBrandingUtils.FULL_APPLICATION_NAME,
                    MonMessageBoxButton.OK,
                    MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(box);
            }

            // The trusted sequence runs parallel to the certificates, one true per certificate, so
            // every imported certificate starts out trusted.
            if (validCertificates.Count > 0)
                AddCertificates(Model, validCertificates, validCertificates.Select(x => true));
        }

        /// <summary>
        /// Handler of <see cref="ExportCertificateCommand" />.
        /// </summary>
        private async Task ExportCertificateHandler()
        {
            var saveDialog = new MonOpenSaveDialogViewModel
            {
                Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SelectDirectory
            };
            // SelectDirectory mode is used, so FileNames[0] is later read as the target folder.
            var saveDialogRes = await MonInteractions.ShowOpenSaveDialog.Handle(saveDialog);
            if (saveDialogRes != MonMessageBoxResult.OK)
                return;

            var exportError = string.Empty;

            foreach (var cert in CertificateCollection.SelectedItems)
            {
                try
                {
                    // A certificate named "Server" with thumbprint "AB12" becomes "Server
                    // [AB12].der". The name then passes through MakeValidFileName before it is
                    // combined with the folder.
                    var certName = $"{cert.Model.Name} [{cert.Model.Thumbprint}].der";
                    // The raw bytes are rebuilt into an X509Certificate2 and converted to a
                    // BouncyCastle certificate, the form SaveAsDerAsync takes.
                    await MonCertificateUtils.SaveAsDerAsync(
                        Path.Combine(saveDialog.FileNames[0], MonFileUtils.MakeValidFileName(certName)),
                        DotNetUtilities.FromX509Certificate(new X509Certificate2(cert.Model.RawData)));
                }
                catch (Exception)
                {
                    // Failures are collected per certificate, so one bad export does not stop the
                    // remaining ones.
                    exportError += Environment.NewLine;
                    exportError += Path.GetFileName(cert.Model.Name);
                }
            }

            // All failed names are reported together in a single error box after the loop.
            if (exportError != string.Empty)
            {
                var box = MonMessageBoxViewModel.Show(
                    string.Format(Resources.Error_OpcUaClientCertificates_FailedExportCertificates, exportError),
                    MonBrandingUtils.FULL_APPLICATION_NAME,
                    MonMessageBoxButton.OK,
                    MonMessageBoxImage.Error);
                await MonInteractions.ShowMessageBox.Handle(box);
            }
        }

        /// <summary>
        /// View currently selected certificates.
        /// </summary>
        private void ViewCertificateHandler()
        {
            // Only one certificate is shown, the last one in SelectedItems, rebuilt from its raw
            // data.
            X509Certificate2UI.DisplayCertificate(
                new X509Certificate2(CertificateCollection.SelectedItems.Last().Model.RawData));
        }

        /// <summary>
        /// Trust currently selected certificates.
        /// </summary>
        private void TrustHandler()
        {
            // Setting IsTrusted on the current item's certificate feeds currentSelectedUa, which
            // flips Trust off and Reject on.
            CertificateCollection.SelectedItems.ForEach(x =>
            {
                x.Model.IsTrusted = true;
            });
        }

        /// <summary>
        /// Reject currently selected certificates.
        /// </summary>
        private void RejectHandler()
        {
            // Clearing IsTrusted likewise re-enables Trust and disables Reject for the current
            // item.
            CertificateCollection.SelectedItems.ForEach(x =>
            {
                x.Model.IsTrusted = false;
            });
        }

        /// <summary>
        /// Provides title for the document.
        /// </summary>
        public override string Title => null;

        /// <summary>
        /// Import certificate to trusted store command.
        /// </summary>
        public ICommand ImportCertificateCommand
        {
            get => _importCertificateCommand;
            // RaiseAndSetIfChanged stores the value and raises a property change notification only
            // when the new value differs from the old one.
            private set => this.RaiseAndSetIfChanged(ref _importCertificateCommand, value);
        }

        /// <summary>
        /// Export the currently selected certificates to DER format.
        /// </summary>
        public ICommand ExportCertificateCommand
        {
            get => _exportCertificateCommand;
            private set => this.RaiseAndSetIfChanged(ref _exportCertificateCommand, value);
        }

        /// <summary>
        /// View certificate command.
        /// </summary>
        public ICommand ViewCertificateCommand
        {
            get => _viewCertificateCommand;
            private set => this.RaiseAndSetIfChanged(ref _viewCertificateCommand, value);
        }

        /// <summary>
        /// Trust currently selected certificates.
        /// </summary>
        public ICommand TrustCommand
        {
            get => _trustRejectCommand;
            // TrustCommand is stored in _trustRejectCommand, while RejectCommand has its own
            // field.
            private set => this.RaiseAndSetIfChanged(ref _trustRejectCommand, value);
        }

        /// <summary>
        /// Reject currently selected certificates.
        /// </summary>
        public ICommand RejectCommand
        {
            get => _rejectCommand;
            private set => this.RaiseAndSetIfChanged(ref _rejectCommand, value);
        }

        /// <summary>
        /// Cast of <see cref="IMonKnownViewModel{TModel}.Model" />.
        /// </summary>
        object IMonKnownViewModel<object>.Model => Model;

        /// <summary>
        /// Certificate collection.
        /// </summary>
        public MonSslCertificateCollectionViewModel<TModel> CertificateCollection
        {
            get => _certificateCollection;
            // The setter is private. In this class the property is assigned only in
            // InitializeCore, which makes it null until then.
            private set => this.RaiseAndSetIfChanged(ref _certificateCollection, value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MonSslCertificatesDocumentViewModel{TCertificateCollection,TModel}" /> class.
        /// </summary>
        protected MonSslCertificatesDocumentViewModel()
        {

        }
    }
}
