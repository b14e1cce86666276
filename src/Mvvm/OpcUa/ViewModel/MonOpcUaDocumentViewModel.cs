/*
 * Presents an OPC UA manager as a workspace document and owns the property viewer shown for it.
 * The viewer is created in InitializeCore and rebuilt in DataLoadHandler. Each time it is given an
 * observable that yields this document once, and the previous viewer is disposed on reload and on
 * Dispose.
 */
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Client;
using Briretec.Mos.Core.OpcUa;
using ReactiveUI;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaDocumentViewModel : MonContextDocumentViewModel<MonOpcUaManager>
    {
        private MonOpcUaPropertyViewerViewModel _propertyViewer;

        public override void Dispose()
        {
            base.Dispose();
            PropertyViewer?.Dispose();
        }

        protected override void InitializeCore(MonOpcUaManager model)
        {
            base.InitializeCore(model);
            PropertyViewer = new MonOpcUaPropertyViewerViewModel();
            PropertyViewer.Initialize(Observable.Return(this));
        }

        public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
        {
            // Reloaded data replaces the viewer entirely. The old one is disposed before the
            // setter raises the change for the view.
            PropertyViewer?.Dispose();
            PropertyViewer = new MonOpcUaPropertyViewerViewModel();
            PropertyViewer.Initialize(Observable.Return(this));
        }

        public MonOpcUaPropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }
    }
}
