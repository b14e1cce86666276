using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Client;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    /// <summary>
    /// Base for module documents that show one list of the module's items. The list is made and
    /// initialized with the document's model before the derived initialization runs.
    /// </summary>
    public abstract class MonContextCollectionDocumentViewModel<TCollection, TModel> : MonContextDocumentViewModel<TModel>
        where TCollection : IMonCollectionViewModelBase
    {
        private TCollection _collection;

        protected abstract TCollection CreateCollectionViewModel();

        /// <summary>
        /// The list is disposed after the base, and only if InitializeCore created it.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _collection?.Dispose();
        }

        protected override void InitializeCore(TModel model)
        {
            base.InitializeCore(model);

            Collection = CreateCollectionViewModel();
            Collection.InitializeUnknown(model);
        }

        /// <summary>
        /// Reloaded data rebuilds the list; data arriving before initialization is ignored.
        /// </summary>
        public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
        {
            _collection?.Populate();
        }

        public TCollection Collection
        {
            get => _collection;
            private set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
