/*
 * Base for workspace documents: links each document to its owning view model and builds its
 * toolbar once, after initialization. AfterInitialize lets subclasses fill a plain list through
 * FillToolbar, then wraps that list in an ordered observable collection, so Toolbar stays null
 * until initialization finishes. Dispose releases the toolbar after the base resources.
 */
using System;
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Core.ObjectModel.Collections;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    public interface IMonDocumentViewModel<out TModel> : IMonKnownViewModel<TModel>, IMonIndexInfoProvider
    {
    }

    public abstract class MonDocumentViewModel<TModel> : MonViewModelBase<TModel>, IMonKnownBoundViewModel<IMonViewModelBase>, IMonDocumentViewModel<TModel>
    {
        public IMonViewModelBase KnownBound { get; private set; }
        
        public IMonIndexInfo Index { get; } = new MonHybridIndexInfo(1);
        
        /// <summary>
        /// Untyped view of KnownBound, which stays null until SetBound is called.
        /// </summary>
        public object Bound => KnownBound;

        private MonOrderedObservableCollection<IMonToolbarElementViewModel<object>> _toolbar;
        public MonOrderedObservableCollection<IMonToolbarElementViewModel<object>> Toolbar
        {
            get => _toolbar;
            private set => this.RaiseAndSetIfChanged(ref _toolbar, value);
        }
        
        public abstract string Title { get; }

        public override void Dispose()
        {
            base.Dispose();

            Toolbar?.Dispose();
        }

        protected override void AfterInitialize(TModel model)
        {
            base.AfterInitialize(model);
            
            var toolbar = new List<IMonToolbarElementViewModel<object>>();
            FillToolbar(toolbar);
            // Toolbar is replaced as a whole here, raising one property change for the finished
            // collection.
            Toolbar =
                new MonOrderedObservableCollection<IMonToolbarElementViewModel<object>>(
                    toolbar);
        }
        
        public void SetBound(IMonViewModelBase parent)
        {
            KnownBound = parent ?? throw new ArgumentNullException(nameof(parent));
        }

        /// <summary>
        /// Empty by default, so a document without an override gets an empty toolbar. Overrides add
        /// their elements to the list passed in.
        /// </summary>
        protected virtual void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
        {
            
        }
    }
}
