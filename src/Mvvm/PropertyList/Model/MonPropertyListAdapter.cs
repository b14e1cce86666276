using System;
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyList.Model
{
    /// <summary>
    /// Tells a property list which collection to show for the selected owner, how to lay out the
    /// page of the current item and which editors differ from the standard ones.
    /// </summary>
    public abstract class MonPropertyListAdapter<TCollection> : MonPropertyViewerControlModel
    {
        protected MonPropertyListAdapter(IObservable<IMonViewModelBase> ownerSelector, IObservable<bool> enabler = null) : base(enabler)
        {
            OwnerSelector = ownerSelector ?? throw new ArgumentNullException(nameof(ownerSelector));
        }

        /// <summary>
        /// The selected owner; a new collection is made for each one, none for null.
        /// </summary>
        public IObservable<IMonViewModelBase> OwnerSelector { get; }

        public abstract Func<IMonPropertyListViewModel, TCollection> CreateCollection { get; }

        public abstract Action<MonPropertyPageViewModel> GeneratePageMarkup { get; }

        /// <summary>
        /// Adds the rows of a custom editor; a property it leaves without rows gets the standard
        /// editor. Null means standard editors only.
        /// </summary>
        public virtual Action<IMonPropertyListViewModel, MonPropertyPageViewModel, MonPropertyViewerObjectInfo, MonPropertyViewerPropertyInfo, List<MonPropertyRow>, int> GenerateCustomEditor => null;

        /// <summary>
        /// Called when the current item of the list changes.
        /// </summary>
        public virtual void SelectionChanged(IMonViewModelBase oldItem, IMonViewModelBase newItem)
        {
        }
    }
}
