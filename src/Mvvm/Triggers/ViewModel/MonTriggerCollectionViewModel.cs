/*
 * Manages the expression triggers of a MonExpression model, exposing Model.Triggers as
 * MonTriggerItemViewModel items. New items are chosen by a command parameter holding a trigger
 * Type. Periodic triggers, or no type, are added directly. Data triggers first ask the user to
 * pick a tag. Names start from "trig1" and are made unique against the collection's existing IDs.
 * Deletions go straight to the model, either by item list or by index span.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client.ObjectModel;
using Briretec.Mos.Client.Runtime;
using Briretec.Mos.Core;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Runtime;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Tags.Runtime;
using Briretec.Mos.Core.Utils;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel
{
	public class MonTriggerCollectionViewModel : MonSimplifiedContextCollectionViewModel<IMonPropertyListViewModel, MonTriggerItemViewModel, MonExpression, MonTextId, IMonExpressionTrigger>
	{
		#region Properties

		public const string TEMPLATE = "trig";

		#endregion

		protected override IEnumerable<IMonExpressionTrigger> GetItems()
		{
			return Model.Triggers;
		}
		protected override MonTriggerItemViewModel CreateItemViewModel()
		{
			return new MonTriggerItemViewModel();
		}
		protected override async Task<MonResolveNewItemResult<IMonExpressionTrigger>> ResolveCreateNewItem(object p)
		{
			var type = p as Type;

			// String concatenation gives "trig1", which is used both as the text ID and as the
			// source of the alphanumeric ID.
			var defaultName = TEMPLATE + 1;

			var defaultNames = new[] { (new MonTextId(defaultName),MonAlphanumericExpression.GenerateFromString(defaultName)) };

			var existingNames = Model.Collection.Select(x => (x.ID, x.AlphanumericId));

			// The single default candidate is checked against existing (ID, AlphanumericId) pairs,
			// and element 0 is the adjusted name for that one candidate.
			var name = MonMosUtils.EnsureNamesUniqueness(existingNames, defaultNames, Model.Collection.ContainsId, true)[0];
			// A parameter that is not a Type becomes null through `as` and is handled like a
			// periodic trigger.
			if (type == typeof(MonPeriodicTrigger) || type == null)
			{
				return new MonResolveNewItemResult<IMonExpressionTrigger>(Model.AddPeriodicTrigger(name, 1000), false);
			}
			else if(type == typeof(MonDataTrigger))
			{
				var tcResult = await MonContextObjectSelectionTreeViewModel.ShowTagsSelector(Model.Context);
				if(tcResult.Result == MonEditorDialogResult.Ok)
				{
					return new MonResolveNewItemResult<IMonExpressionTrigger>(Model.AddDataTrigger(name, tcResult.Selection), false);
				}
				else
				{
					// Any dialog result other than Ok creates no item and returns true instead of
					// false as the second value.
					return new MonResolveNewItemResult<IMonExpressionTrigger>(null, true);
				}
			}
			// Any other Type reaches this throw.
			throw new SomethingWentWrongException("Unexpected command parameter");
		}
		protected override Task ResolveDeleteItemsCore(IList<IMonExpressionTrigger> requiredItems)
		{
			// Both delete paths work synchronously on the model and return an already-completed
			// task.
			Model.DeleteTriggers(requiredItems);
			return Task.CompletedTask;
		}
		protected override Task ResolveDeleteSpanCore(int index, int count)
		{
			Model.DeleteTriggers(index, count);
			return Task.CompletedTask;
		}
	}
}
