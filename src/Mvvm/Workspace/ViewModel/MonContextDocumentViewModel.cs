/*
 * Holds the module type, search text and title shared by module documents, while subclasses decide
 * how to react to data loads and searches. SetModuleType must be called before initialization,
 * because InitializeCore refuses an unspecified module type. The title is derived from that type
 * each time it is read.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Client;
using Briretec.Mos.Core.ObjectModel.Collections;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel
{
    public interface IMonContextDocumentViewModel<out TModel> : IMonDocumentViewModel<TModel>
    {
        MonModuleType ModuleType { get; }

        string SearchText { get; set; }

        void DataLoadHandler(MonClientDataLoadedEventArgs args);
    }

    public abstract class MonContextDocumentViewModel<TModel> : MonDocumentViewModel<TModel>, IMonContextDocumentViewModel<TModel>
    {
        private string _searchText;

        public MonModuleType ModuleType { get; private set; } = MonModuleType.Unspecified;

        public abstract void DataLoadHandler(MonClientDataLoadedEventArgs args);

        protected override void InitializeCore(TModel model)
        {
            // Checked before base initialization, so a missing module type fails before any base
            // setup runs.
            if (ModuleType == MonModuleType.Unspecified)
            {
                throw new InvalidOperationException($"{nameof(ModuleType)} is unspecified");
            }
            
            base.InitializeCore(model);
        }

        protected virtual void SearchHandler(string obj)
        {
        }

        public void SetModuleType(MonModuleType moduleType)
        {
            ModuleType = moduleType;
        }

        public override string Title => MonExtensionUtils.ToTitle(ModuleType);

        public virtual string SearchText
        {
            get => _searchText;
            set
            {
                this.RaiseAndSetIfChanged(ref _searchText, value);
                // SearchHandler runs on every assignment, even when the value is unchanged and no
                // change notification was raised.
                SearchHandler(value);
            }
        }
    }
}
