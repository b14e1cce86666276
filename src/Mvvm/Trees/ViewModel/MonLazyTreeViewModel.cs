/*
 * Tree view model whose roots come from a supplied factory. The factory is given this tree and the
 * model and returns root item models. Each model is wrapped in a new root lazy node bound to this
 * tree.
 */
using System;
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.Model;
using MoreLinq;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    public class MonLazyTreeViewModel<TModel> : MonTreeViewModel<MonRootLazyTreeItemViewModel, TModel>
    {
        private readonly Func<IMonTreeViewModelBase, TModel, IList<IMonLazyTreeItemModelBase>> _getRoots;

        public MonLazyTreeViewModel(Func<IMonTreeViewModelBase, TModel, IList<IMonLazyTreeItemModelBase>> getRootModels) : 
            base()
        {
            // A null factory is rejected at construction, so InitializeRootItems can call it
            // unchecked.
            _getRoots = getRootModels ?? throw new ArgumentNullException(nameof(getRootModels));
        }

        /// <inheritdoc />
        protected override IList<MonRootLazyTreeItemViewModel> InitializeRootItems(TModel model)
        {
            var vms = new List<MonRootLazyTreeItemViewModel>();
            
            // Roots keep the order the factory returns, and an empty list yields a tree with no
            // roots.
            _getRoots.Invoke(this, model).ForEach
            (
                x =>
                {
                    var vm = new MonRootLazyTreeItemViewModel(this);
                    vm.Initialize(x);
                    vms.Add(vm);
                }
            );
            
            return vms;
        }
    }
}
