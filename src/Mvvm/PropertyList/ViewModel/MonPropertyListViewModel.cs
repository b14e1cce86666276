using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Properties;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel
{
    /// <summary>
    /// A list of items on a property page: a toolbar, the collection the adapter makes for the
    /// owner selected in the outer viewer, and one page of editors for the current item.
    /// </summary>
    public class MonPropertyListViewModel<TCollection> : MonPropertyViewerControlViewModel<MonPropertyListAdapter<TCollection>>, IMonPropertyListViewModel
        where TCollection : class, IMonCollectionViewModelBase
    {
        #region Data members

        private string _hint;
        private TCollection _collection;
        private IMonViewModelBase _selectedObject;
        private MonPropertyPageViewModel _page;
        private MonStandardEditorBuilderBase _builder;
        private IDisposable _currentItemSubscriber;

        #endregion

        public override void Dispose()
        {
            base.Dispose();

            _currentItemSubscriber?.Dispose();
            (Collection as IMonViewModelBase)?.Dispose();
            Page?.Dispose();
            Toolbar?.Dispose();
            Model?.Dispose();
        }

        /// <summary>
        /// The toolbar holds the standard Add and Remove buttons, in this order, over the commands
        /// of the current collection.
        /// </summary>
        protected override void InitializeCore(MonPropertyListAdapter<TCollection> model)
        {
            StandardAddButton = new MonToolbarButtonViewModel { Title = Resources.Text_Button_Add };
            StandardAddButton.SetBound(this);
            StandardAddButton.Initialize(this.WhenAnyValue(x => x.Collection).Select(x => x?.CreateItemCommand));

            var removeButton = new MonToolbarButtonViewModel { Title = Resources.Text_Button_Remove };
            removeButton.SetBound(this);
            removeButton.Initialize(this.WhenAnyValue(x => x.Collection).Select(x => x?.DeleteItemsCommand));

            Toolbar = new MonOrderedObservableCollection<IMonToolbarElementViewModel<object>>(new IMonToolbarElementViewModel<object>[] { StandardAddButton, removeButton });

            // The current item of each new collection becomes the selected object of the page.
            _currentItemSubscriber = this.WhenAnyValue(x => x.Collection)
                .Select(x => x == null ? Observable.Return<IMonViewModelBase>(null) : x.WhenAnyValue(y => y.CurrentItem).Select(y => (IMonViewModelBase)y))
                .Switch()
                .Subscribe(x => SelectedObject = x);

            base.InitializeCore(model);
        }

        /// <summary>
        /// The list itself follows the owner of the adapter, not its own selection.
        /// </summary>
        protected override IObservable<IMonViewModelBase> GetSelectedObjectObservable()
        {
            return Model.OwnerSelector;
        }

        protected override void OwnerSelectionChanged(IMonViewModelBase selectedObject)
        {
            base.OwnerSelectionChanged(selectedObject);

            var old = Collection;
            Collection = default;
            (old as IMonViewModelBase)?.Dispose();

            if (selectedObject?.UnknownModel == null)
                return;

            var collection = Model.CreateCollection(this);
            ((IMonViewModelBase)collection).InitializeUnknown(selectedObject.UnknownModel);
            Collection = collection;
        }

        /// <summary>
        /// Builds the page of the current item for items of the given type.
        /// </summary>
        public void BuildEditors(Type type)
        {
            Page?.Dispose();
            _builder = MonStandardEditorBuilderBase.CreateTypedBuilder(type, true, null);
            var page = new MonPropertyPageViewModel();
            page.SetBound(this);
            page.Initialize(MonPropertyViewerObjectInfo.GenerateObjectInfo(type));
            Page = page;
        }

        public void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            Model.GeneratePageMarkup(page);
        }

        /// <summary>
        /// The adapter's custom editor goes first; a property it leaves without rows gets the
        /// standard editor.
        /// </summary>
        public void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
        {
            var temp = new List<MonPropertyRow>();
            Model.GenerateCustomEditor?.Invoke(this, bound, model, property, temp, editorCount);
            if (temp.Count == 0)
                _builder.TryCreateStandardEditor(bound, model, property, temp);
            rows.AddRange(temp);
        }

        public string Hint
        {
            get => _hint;
            set => this.RaiseAndSetIfChanged(ref _hint, value);
        }

        public TCollection Collection
        {
            get => _collection;
            private set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        public IMonViewModelBase SelectedObject
        {
            get => _selectedObject;
            private set
            {
                var old = _selectedObject;
                this.RaiseAndSetIfChanged(ref _selectedObject, value);
                if (old != value)
                    Model.SelectionChanged(old, value);
            }
        }

        public MonPropertyPageViewModel Page
        {
            get => _page;
            private set => this.RaiseAndSetIfChanged(ref _page, value);
        }

        public MonToolbarButtonViewModel StandardAddButton { get; private set; }

        public MonOrderedObservableCollection<IMonToolbarElementViewModel<object>> Toolbar { get; private set; }
    }
}
