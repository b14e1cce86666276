/*
 * Customizes the shared property viewer for user objects. Pages get one block of blocks with a
 * content-sized label column and a star-sized editor column. A role list is appended after the
 * Roles property and the IsEnabled editor is widened across both columns. The ID and IsEnabled
 * editors and the role list are enabled only while the selected user is not the super user. Each
 * of these follows `SelectedObject` through ReactiveUI observables, so they update as the
 * selection changes.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.Model;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Core;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Security;
using ReactiveUI;
using MonAdminRes = Briretec.Mos.Administrator.Properties.Resources;

namespace Briretec.Mos.Administrator.Mvvm.Users.ViewModel
{
	public class MonUserPropertyViewerViewModel : MonPropertyViewerViewModel
	{
		private readonly IMonContext _context;

		public MonUserPropertyViewerViewModel(IMonContext context)
		{
			_context = context ?? throw new ArgumentNullException(nameof(context));
		}

		public override void GeneratePageMarkup(MonPropertyPageViewModel page)
		{
			// The label column sizes to its content and the editor column takes the remaining
			// width.
			MonMarkupUtils.CreatedBlocksMarkup(page, 1, new GridLength(0, GridUnitType.Auto),
				new GridLength(1, GridUnitType.Star), 3, false);
		}

		public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model,
			MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
		{
			// The base call runs first so `rows` already holds the standard editor for this
			// property; the IsEnabled branch reads `rows[0][0]` and depends on that.
			base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

			if (model.TargetType == typeof(MonUser))
			{
				// Roles gets an extra row after its standard one, so the role list appears below
				// it; IsEnabled only changes the span of the control the base created.
				if (property.Descriptor.Name == nameof(MonUser.Roles))
				{
					rows.Add(CreateRolesEditor(bound));
				}
				else if (property.Descriptor.Name == nameof(MonUser.IsEnabled))
				{
					// Забираем ячейку от Label в Grid.
					((IMonPropertyViewerControlViewModelBase) rows[0][0]).GridColumnSpan = 2;
				}
			}
		}

		protected override IObservable<bool> GetStandardEnabler(MonPropertyPageViewModel page,
			MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property)
		{
			// ID and IsEnabled share the not-super-user rule, and every other property falls back
			// to the base enabler.
			if (model.TargetType == typeof(MonUser))
			{
				if (property.Descriptor.Name == nameof(MonUser.ID))
				{
					return GetIsNotAdminEnabler();
				}

				if (property.Descriptor.Name == nameof(MonUser.IsEnabled))
				{
					return GetIsNotAdminEnabler();
				}
			}

			return base.GetStandardEnabler(page, model, property);
		}

		private IObservable<bool> GetIsNotAdminEnabler()
		{
			// `WhenAnyValue` emits the current selection at once and again on each change; a null
			// selection or null model gives false, an ordinary user true, and the super user
			// false.
			return this.WhenAnyValue(x => x.SelectedObject, (Common.IMonViewModelBase x) =>
				{
					var user = (MonUser) x?.UnknownModel;
					return user != null && !MonUser.IsSuperUser(user);
				});
		}

		/// <summary>
		/// Создает редактор ролей для учетной записи.
		/// </summary>
		/// <param name="bound">Компонент, которым "владеет" свойство для установки дочерних отношений.</param>
		private MonPropertyRow CreateRolesEditor(MonPropertyPageViewModel bound)
		{
			var row = new MonPropertyRow();

			// The security manager is treated as the role hierarchy so that its child-change event
			// can be observed.
			IMonHierarchicalNode<MonRole> rolesNode = _context.SecurityManager;

			// On subscription the handler is attached to `ChildItemsChanged`, and it is detached
			// when the subscription is disposed, so each change to the role collection reaches the
			// bundle.
			var nameSource = Observable.FromEventPattern<IMonCollectionChangedArgs<MonRole>>(
				h => rolesNode.ChildItemsChanged += h,
				h => rolesNode.ChildItemsChanged -= h);

			// The roles are read through a delegate on each call, and the owner is null when the
			// selection is not a user. A role counts as linked when the user's link collection
			// holds an entry keyed by the role's stamp id; a null collection means not linked.
			var bundle = new MonReferenceListBundle<MonRole, MonUser, MonUserRole>(
				GetIsNotAdminEnabler(),
				() => _context.SecurityManager.Roles,
				nameSource,
				// Формируем input-параметр
				this.WhenAnyValue(x => x.SelectedObject, (Common.IMonViewModelBase obj) => obj?.UnknownModel as MonUser),
				linkedModule => linkedModule.Role,
				(user, role) => ((IMonHierarchicalNodeInternal<MonStampId, MonUserRole>) user).Collection?.GetItemById(MonStampId.CreateFrom(role)) != null
			);

			var control = new MonReferenceListViewModel<MonUserRoleItemViewModel, MonReferenceListBundle<MonRole, MonUser, MonUserRole>, MonRole, MonUser, MonUserRole>()
			{ Hint = MonAdminRes.Text_ReferenceList_UserRoles, GridColumnSpan = 2};

			// The list is bound to the page before the bundle's observables are wired in.
			control.SetBound(bound);
			control.Initialize(bundle);

			row.Add(control);

			return row;
		}
	}
}
