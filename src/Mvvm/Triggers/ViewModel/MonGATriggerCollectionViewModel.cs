/*
 * Edits the trigger list of an expression group-action settings model as a list of item view
 * models. InitializeCore copies the model's triggers into a private collection, which then serves
 * as the working copy. Creating or deleting an item changes that collection first and then writes
 * it back to Model.Triggers as a new array. A new trigger gets a unique text ID based on "trig"
 * and is periodic by default; a data trigger first asks the user to pick a tag and is dropped if
 * the user cancels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Core;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Utils;
using MoreLinq;

namespace Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel
{
    public class MonGATriggerCollectionViewModel : MonSimplifiedCollectionViewModel<MonGATriggerItemViewModel,
        MonExpressionGroupActionSettings, IMonGroupActionExpressionTrigger>
    {
        private readonly IMonContext _context;

        /// <summary>
        /// Working copy of the triggers, created in InitializeCore; ResolveCreateNewItem and
        /// ResolveDeleteItems rely on it existing and copy it back into Model.Triggers after each
        /// change.
        /// </summary>
        private MonGATriggerCollection _collection;

        /// <exception cref="ArgumentNullException"> <paramref name="context"/> is <see langword="null" />.</exception>
        public MonGATriggerCollectionViewModel([NotNull] IMonContext context)
        {
            _context = context ?? throw new ArgumentNullException(nameof(context));
        }

        protected override void InitializeCore(MonExpressionGroupActionSettings model)
        {
            base.InitializeCore(model);

            _collection = new MonGATriggerCollection();
            
            // A null Triggers array is skipped by the null-conditional call, so the collection
            // starts empty.
            model.Triggers?.ForEach(x=>_collection.AddItem(x));
        }

        protected override MonGATriggerItemViewModel CreateItemViewModel()
        {
            return new MonGATriggerItemViewModel(_context);
        }

        /// <summary>
        /// Returns the model's own array, which is null whenever the model has no triggers, as
        /// InitializeCore and ResolveDeleteItems both allow.
        /// </summary>
        protected override IEnumerable<IMonGroupActionExpressionTrigger> GetItems()
        {
            return Model.Triggers;
        }

        protected override async Task<MonResolveNewItemResult<IMonGroupActionExpressionTrigger>>
            ResolveCreateNewItem(object p)
        {
            // A parameter that is not a Type also yields null here and so falls into the periodic
            // branch below.
            var type = p as Type;

            MonTextId nextId = new MonTextId("trig");

            // With an empty collection the ID stays plain "trig"; otherwise GetNextUniqueId
            // derives one from the IDs already present.
            if (_collection.Any())
            {
                nextId = MonMosUtils.GetNextUniqueId("trig", _collection.Select(x => x.ID));
            }

            MonGroupActionExpressionTrigger newModel;

            if (type == null || type == typeof(MonGroupActionPeriodicTrigger))
            {
                newModel = new MonGroupActionPeriodicTrigger();
            }
            else if (type == typeof(MonGroupActionExpressionDataTrigger))
            {
                var res = await MonContextObjectSelectionTreeViewModel.ShowTagsSelector(_context);

                // On cancel nothing is added to the collection or the model; the result carries a
                // null item and a true flag.
                if (res.Result == MonEditorDialogResult.Cancel)
                {
                    return new MonResolveNewItemResult<IMonGroupActionExpressionTrigger>(null, true);
                }

                newModel = new MonGroupActionExpressionDataTrigger
                {
                    Source = res.Selection.GetObjectWeakPath()
                };
            }
            else
            {
                // Any Type other than the two trigger types ends creation with an exception.
                throw new SomethingWentWrongException(@"Unexpected command parameter");
            }

            newModel.ID = nextId;

            // The item goes into the working copy first, then Model.Triggers is replaced with a
            // fresh array, so the model always matches the collection after a create.
            _collection.AddItem(newModel);

            Model.Triggers = _collection.ToArray();

            return new MonResolveNewItemResult<IMonGroupActionExpressionTrigger>(newModel, false);
        }

        protected override Task<MonResolveDeleteItemsResult<MonGATriggerItemViewModel>> ResolveDeleteItems(
            IList<MonGATriggerItemViewModel> requiredItems)
        {
            requiredItems.ForEach(x => _collection.RemoveItem(x.Model));

            // When the last trigger is removed the model gets null rather than an empty array,
            // which matches the null case InitializeCore accepts.
            Model.Triggers = _collection.Count == 0 ? null : _collection.ToArray();

            // Every requested item is reported back as deleted.
            return Task.FromResult(new MonResolveDeleteItemsResult<MonGATriggerItemViewModel>(requiredItems));
        }

        /// <summary>
        /// Private keyed collection of triggers, with MonTextId as the key type.
        /// </summary>
        private class MonGATriggerCollection : MonSimpleCollection<MonTextId, IMonGroupActionExpressionTrigger>
        {
            /// <summary>
            /// Initializes a new instance of <see cref="MonGATriggerCollection"/> class.
            /// </summary>
            public MonGATriggerCollection() : base()
            {
            }
        }
    }
}
