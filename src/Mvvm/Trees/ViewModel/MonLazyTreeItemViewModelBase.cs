/*
 * Base for tree nodes that fetch their children on demand. GetChildItems gives a regular node one
 * loader placeholder child. The node's first expansion queues DoLazyLoading on the UI thread,
 * which awaits the model's next items and replaces the children with one lazy node per item.
 * IsBusy prevents overlapping loads. On failure the model's ErrorHandler decides whether the
 * placeholder turns into an error line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Avalonia.Threading;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.Model;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
#nullable enable

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public abstract class MonLazyTreeItemViewModelBase<TBound> : 
        MonTreeItemViewModel<TBound, 
            IMonTreeItemViewModel<IMonTreeItemViewModelBase, IMonLazyTreeItemModelBase>, IMonLazyTreeItemModelBase, IMonLazyTreeItemModelBase>, IMonLazyTreeItemViewModel
    {
        /// <summary>
        /// True while a load is running, which blocks re-entry into DoLazyLoading.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Stays true until a load completes without throwing, so a failed first load is retried on
        /// the next expansion.
        /// </summary>
        private bool _firstTime = true;
        private bool _showIndicator = true;

        protected MonLazyTreeItemViewModelBase(TBound bound, IMonTreeItemViewModelBase? parent) : 
            base(bound, parent)
        { }
        
        #region Model Handling

        /// <inheritdoc />
        protected override void InitializeCore(IMonLazyTreeItemModelBase model)
        {
            Title = model.GetTitle(model);
            Icon = model.GetIcon?.Invoke(model);
            base.InitializeCore(model);
        }

        /// <inheritdoc />
        protected override IList<IMonLazyTreeItemModelBase> GetChildItems(IMonLazyTreeItemModelBase nodeModel)
        {
            // A regular node reports one loader placeholder as its child and a loader reports
            // none, so placeholders never nest.
            if (!nodeModel.IsLoader)
            {
                return new List<IMonLazyTreeItemModelBase> {new MonLazyLoaderModel()};
            }
            
            return Array.Empty<IMonLazyTreeItemModelBase>();
        }

        /// <inheritdoc />
        protected override IMonTreeItemViewModel<IMonTreeItemViewModelBase, IMonLazyTreeItemModelBase> 
            CreateItemViewModel(IMonLazyTreeItemModelBase itemModel)
        {
            // Loader models get the placeholder view model, and every other model becomes a
            // regular lazy node under this node.
            if (itemModel.IsLoader)
            {
                return new MonLoaderTreeItemViewModel(this);
            }
            
            return new MonLazyTreeItemViewModel(this);
        }

        /// <inheritdoc />
        public override void Search()
        {
            throw new NotSupportedException();
        }
        #endregion

        #region ISortEvaluator
        
        /// <inheritdoc />
        protected override IObservable<MonValueChanging<MonWeightedAlphanumericItem>> DisplayTextChanged
            (IMonLazyTreeItemModelBase model)
        {
            // The sort key is built once from the title and weight at call time and is emitted as
            // a single change from null.
            var item = MonAlphanumericExpression.GenerateFromString(model.GetTitle(model));
            var obj = new MonWeightedAlphanumericItem(model.GetWeight(model), item);
            return Observable.Return(new MonValueChanging<MonWeightedAlphanumericItem>(null, obj));
        }

        #endregion
        
        #region LazyLoading
        /// <inheritdoc />
        public async Task DoLazyLoading()
        {
            // Loaders never load children, and a call made while a load is in flight returns at
            // once.
            if (Model!.IsLoader || IsBusy)
            {
                return;
            }
            
            try
            {
                IsBusy = true;
                // On a reload the old children are replaced by a fresh loader placeholder while
                // the request runs.
                if (!_firstTime)
                {
                    SourceItems.Edit
                    (
                        col =>
                        {
                            col.Clear();
                            var loader = new MonLoaderTreeItemViewModel(this);
                            loader.Initialize(new MonLazyLoaderModel());
                            col.Add(loader);
                        }
                    );                
                }
                
                var items = await Model.GetNextItemsAsync(Model);

                // Rebuilds the children in one edit: every returned model becomes an initialized
                // lazy node, in the order returned, and an empty result leaves the node with no
                // children.
                SourceItems.Edit
                (
                    col =>
                    {
                        col.Clear();
                        var childNodes = items.Select
                            (
                                x =>
                                {
                                    var vm = new MonLazyTreeItemViewModel(this);
                                    vm.Initialize(x);
                                    return vm;
                                }
                            ).ToArray();

                        col.AddItems(childNodes);
                    }
                );
                
                // Only reached after a successful fetch, so later expansions stop triggering
                // loads.
                _firstTime = false;
            }
            catch (Exception e)
            {
                // The model's handler decides whether the failure is shown; when it is not, the
                // placeholder stays as it was.
                var error = Model.ErrorHandler(Model, e);

                if (!error.IsError)
                {
                    return;
                }

                // If no loader child is present at this point, the error is not displayed
                // anywhere.
                var loader = SourceItems.OfType<IMonLazyTreeItemViewModel>().FirstOrDefault(y => y.IsLoader);

                if (loader == null)
                {
                    return;
                }

                loader.SetErrorState(error.LoaderTitle);
            }
            finally
            {
                // Runs even on the early returns in the catch block, so the node can be loaded
                // again.
                IsBusy = false;
            }
        }
        #endregion

        #region this

        /// <inheritdoc />
        public override bool IsExpanded
        {
            get => base.IsExpanded;
            set
            {
                if (IsExpanded == value)
                {
                    return;
                }
                
                base.IsExpanded = value;
                
                // Only the first expansion, or the next one after a failed load, queues loading;
                // the task goes to the UI thread and is not awaited.
                if (_firstTime & value)
                {
                    Dispatcher.UIThread.InvokeAsync(DoLazyLoading);
                }
            }
        }

        /// <inheritdoc />
        public bool IsBusy
        {
            get => _isBusy;
            private set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

        /// <inheritdoc />
        public bool IsLoader => Model!.IsLoader;

        /// <inheritdoc />
        public bool ShowIndicator
        {
            get => _showIndicator;
            set => this.RaiseAndSetIfChanged(ref _showIndicator, value);
        }

        /// <inheritdoc />
        public void SetErrorState(string message)
        {
            // Only loader placeholders can show an error, and calling this on a regular node
            // throws.
            if (!IsLoader)
            {
                throw new InvalidOperationException("Unsupported model");
            }
             
            // The spinner is hidden and the message replaces the loader's title.
            ShowIndicator = false;
            Title = message;
        }
        #endregion


    }
}
