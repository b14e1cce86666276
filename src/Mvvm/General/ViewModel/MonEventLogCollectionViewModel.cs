/*
 * Keeps a read-only list of event log item view models in step with the log model. During
 * initialization it subscribes to the shared default log model's change notifications. Each Add
 * becomes new item view models and each Reset becomes a full rebuild from Model.Logs. Large or
 * reset changes are wrapped in one Edit call on SourceItems. Creating and deleting items through
 * this collection is refused.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;

namespace Briretec.Mos.Administrator.Mvvm.General.ViewModel
{
    public class MonEventLogCollectionViewModel : MonSimplifiedCollectionViewModel<MonEventLogItemViewModel, MonEventLogModel, MonLogItemModel>
    {
        #region Protocol

        /// <summary>
        /// Item count at or above which an Add is applied inside one SourceItems.Edit call instead
        /// of item by item.
        /// </summary>
        private const int RESET_DEADBAND = 40;

        #endregion


        #region Methods

        /// <summary>
        /// Unsubscribes after the base disposal so no more log changes reach this instance.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Model.CollectionChanged -= LogCollectionChanged;
        }

        #region MonSimplifiedCollectionViewModel

        protected override void InitializeCore(MonEventLogModel model)
        {
            base.InitializeCore(model);
            // The handler is attached to the shared default log model, not to the model passed in
            // here.
            MonEventLogModel.Default.CollectionChanged += LogCollectionChanged;
        }

        /// <summary>
        /// Builds the change as a deferred action first, so the same code can run either directly
        /// or inside an Edit call chosen below.
        /// </summary>
        private void LogCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Action action;

            // An Add whose NewItems is null fails this test and reaches the throw below.
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                action = () =>
                {
                    foreach (MonLogItemModel itemModel in e.NewItems.Cast<MonLogItemModel>())
                    {
                        MonEventLogItemViewModel vm = new MonEventLogItemViewModel();
                        vm.Initialize(itemModel);
                        SourceItems.Add(vm);
                    }
                };
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A Reset carries no item list, so the whole list is rebuilt from Model.Logs after
                // clearing.
                action = () =>
                {
                    SourceItems.Clear();

                    foreach (MonLogItemModel itemModel in Model.Logs)
                    {
                        MonEventLogItemViewModel vm = new MonEventLogItemViewModel();
                        vm.Initialize(itemModel);
                        SourceItems.Add(vm);
                    }
                };
            }
            else
            {
                // Remove, Replace and Move notifications are not handled and end here with an
                // exception.
                throw new ArgumentOutOfRangeException(nameof(e.Action));
            }

            // A Reset, whose NewItems is null, always takes the Edit path; for Add, 40 new items
            // go through Edit while 39 are added one by one.
            if (e.NewItems == null || e.NewItems.Count >= RESET_DEADBAND)
            {
                SourceItems.Edit(x => action.Invoke());
            }
            else
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Initial items come from the same Logs list that a Reset rebuilds from.
        /// </summary>
        protected override IEnumerable<MonLogItemModel> GetItems()
        {
            return Model.Logs;
        }

        /// <summary>
        /// Log entries are shown as not editable by default.
        /// </summary>
        protected override bool DefaultIsEditable => false;

        protected override MonEventLogItemViewModel CreateItemViewModel()
        {
            return new MonEventLogItemViewModel();
        }

        /// <summary>
        /// New entries can't be created from this list, so creation always throws.
        /// </summary>
        protected override Task<MonResolveNewItemResult<MonLogItemModel>> ResolveCreateNewItem(object p)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Deleting entries is not supported either; the call always throws.
        /// </summary>
        protected override Task<MonResolveDeleteItemsResult<MonEventLogItemViewModel>> ResolveDeleteItems(
            IList<MonEventLogItemViewModel> requiredItems)
        {
            throw new NotSupportedException();
        }
        #endregion

        #endregion
    }
}
