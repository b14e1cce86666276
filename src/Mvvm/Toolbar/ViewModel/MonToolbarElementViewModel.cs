/*
 * Shared base for toolbar element view models. Each element carries its own index info and can be
 * attached to a known view model through SetBound. Bound exposes that view model as a plain
 * object, and KnownBound exposes it typed.
 */
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;

using ReactiveUI;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel
{
    /// <summary>
    /// Represents common behavior ofther ViewModels in the group
    /// </summary>
    /// <typeparam name="TModel"></typeparam>
    public abstract class MonToolbarElementViewModel<TModel> :
        MonViewModelBase<TModel>,
        IMonToolbarElementViewModel<TModel>
    {
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);

        /// <summary>
        /// This is the only way to change KnownBound, and therefore Bound.
        /// </summary>
        public void SetBound(IMonKnownViewModel<object> bound)
        {
            KnownBound = bound;
        }

        public object Bound
        {
            get => KnownBound;
        }

        public IMonKnownViewModel<object> KnownBound
        {
            get;
            private set;
        }
    }
}
