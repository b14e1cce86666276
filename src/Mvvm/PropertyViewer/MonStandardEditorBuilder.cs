/*
 * Builds the editor rows that a property page shows for one property of an object whose runtime
 * type is given by model.TargetType. TryCreateStandardEditor first checks special cases by
 * property name and target type, then falls back to a switch on the property's CLR type, and hands
 * the chosen case to a private factory. Each factory makes a MonPropertyRow, adds a label when
 * ShouldDisplayLabels is set, creates a typed editor view model, calls SetBound with the page and
 * then Initialize with a MonInputPropertyAccessor. The accessor bundles a change signal, a getter,
 * a setter and the optional enabler that StandardEnabler yields for that property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Linq.Expressions;

using Avalonia.Media;
using Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Core.Common;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.Metadata;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Permissions;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Utils;

using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer {
	/// <summary>
	/// Helper class for generating common editors for properties being displayed
	/// </summary>
	public class MonStandardEditorBuilder<TSource> : MonStandardEditorBuilderBase where TSource : class {

		/// <summary>
		/// Builds a text box bound to a string property. The getter and setter are built at run
		/// time from expression trees, so a single builder serves any property named by
		/// property.Descriptor.Name. Expression.Property throws ArgumentException if TargetType has
		/// no property of that name. Expression.Assign throws if the property cannot be written, so
		/// read-only properties fail here rather than when edited.
		/// </summary>
		private MonPropertyRow CreateStandardTextEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow();

			if (ShouldDisplayLabels) {
				row.Add(CreateDisplayTextLabel(bound, property));
			}

			var targetParam = Expression.Parameter(model.TargetType, "target");
			var valueParam = Expression.Parameter(typeof(string), "value");

			var accessor = Expression.Property(targetParam, property.Descriptor.Name);
			var getterExpression = Expression.Lambda<Func<TSource, string>>(accessor, targetParam);
			var setterExpression = Expression.Lambda<Action<TSource, string>>(Expression.Assign(accessor, valueParam), targetParam, valueParam);
			var editor = new MonPropertyViewerTextFieldViewModel<TSource>();
			editor.SetBound(bound);

			// On event enabler/disabler
			IObservable<Boolean> enabler = null;
			// StandardEnabler is optional and is called once per row. When it is not set, the
			// accessor gets a null enabler.
			if (StandardEnabler != null) {
				enabler = StandardEnabler(bound, model, property);
			}

			// The change signal watches the property through WhenAnyValue and maps every value to
			// Unit, so the editor learns only that the value changed and rereads it through the
			// compiled getter. Both delegates are compiled once, when the row is created.
			var accessorComponent = new MonInputPropertyAccessor<TSource, string>(x => x.WhenAnyValue(getterExpression).Select(y => Unit.Default), getterExpression.Compile(), setterExpression.Compile(), enabler);
			editor.Initialize(accessorComponent);

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Builds a right-aligned text box for a numeric property. The value is shown through an
		/// invariant-culture ToString and parsed back through the convertTo expression, which is
		/// inlined into the setter with Expression.Invoke. Example: an Int32 value 1500 displays as
		/// "1500", and a Double 2.5 displays as "2.5" under any culture.
		/// </summary>
		private MonPropertyRow CreateStandardNumericEditor<TNumber>(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, Expression<Func<string, TNumber>> convertTo) {
			MonPropertyRow row = new MonPropertyRow();

			if (ShouldDisplayLabels) {
				row.Add(CreateDisplayTextLabel(bound, property));
			}

			var targetParam = Expression.Parameter(model.TargetType, "target");
			var valueParam = Expression.Parameter(typeof(string), "value");

			var accessor = Expression.Property(targetParam, property.Descriptor.Name);
			var getterExpression = Expression.Lambda<Func<TSource, TNumber>>(accessor, targetParam);
			// Expression.Call finds the ToString overload on TNumber that accepts the CultureInfo
			// constant. The culture is fixed, so the display text does not depend on the user's
			// locale.
			var strGetterExpression = Expression.Lambda<Func<TSource, string>>(Expression.Call(accessor, "ToString", null, Expression.Constant(CultureInfo.InvariantCulture)), targetParam);
			// Expression.Assign needs convertTo to return exactly the property's type.
			// TryCreateStandardEditor keeps this by pairing each property type with its matching
			// Convert call. A convertTo that fails, for example "300" for a Byte or "abc" for an
			// Int32, throws when the setter runs.
			var setterExpression = Expression.Lambda<Action<TSource, string>>(Expression.Assign(accessor, Expression.Invoke(convertTo, valueParam)), targetParam, valueParam).Compile();
			var editor = new MonPropertyViewerTextFieldViewModel<TSource>{
				TextAlignment = TextAlignment.Right
			};

			editor.SetBound(bound);

			// On event enabler/disabler
			IObservable<Boolean> enabler = null;
			if (StandardEnabler != null) {
				enabler = StandardEnabler(bound, model, property);
			}

			// The change signal uses the typed getter, but the editor reads and writes strings.
			// The setter is already compiled and is only wrapped here.
			var accessorComponent = new MonInputPropertyAccessor<TSource, string>(x => x.WhenAnyValue(getterExpression).Select(y => Unit.Default), strGetterExpression.Compile(), (x, y) => setterExpression(x, y), enabler);
			editor.Initialize(accessorComponent);

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Builds a combo box for an enum property from a caller-supplied list of items. A null
		/// list throws before any row is built.
		/// </summary>
		private MonPropertyRow CreateStandardEnumComboBoxEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonComboBoxItemViewModel> items) {
			if (items == null) {
				throw new ArgumentNullException(nameof(items));
			}

			MonPropertyRow row = new MonPropertyRow();

			if (ShouldDisplayLabels) {
				row.Add(CreateDisplayTextLabel(bound, property));
			}

			var targetParam = Expression.Parameter(model.TargetType, "target");
			var valueParam = Expression.Parameter(typeof(Enum), "value");

			var accessor = Expression.Property(targetParam, property.Descriptor.Name);
			var getterExpression = Expression.Lambda<Func<TSource, Enum>>(Expression.Convert(accessor, typeof(Enum)), targetParam); // We cast to an Enum so the compiler is happy with the result type that we know will be an Enum.
			// The Convert unboxes the incoming Enum to the property's concrete enum type. A value
			// of some other enum type would fail with an InvalidCastException when assigned.
			var setterExpression = Expression.Lambda<Action<TSource, Enum>>(Expression.Assign(accessor, Expression.Convert(valueParam, property.Descriptor.PropertyType)), targetParam, valueParam);
			var editor = new MonPropertyViewerEnumComboBoxViewModel<TSource>(items);
			editor.SetBound(bound);

			// On event enabler/disabler
			IObservable<Boolean> enabler = null;
			if (StandardEnabler != null) {
				enabler = StandardEnabler(bound, model, property);
			}

			var accessorComponent = new MonInputPropertyAccessor<TSource, Enum>(x => x.WhenAnyValue(getterExpression).Select(y => Unit.Default), getterExpression.Compile(), setterExpression.Compile(), enabler);
			editor.Initialize(accessorComponent);

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Chooses the combo items for an enum property, then delegates to the overload above.
		/// Metadata CustomItems win whenever they are non-null, even if they are empty or the
		/// shared ItemsSource also holds the type. Otherwise ItemsSource must have an entry for the
		/// exact enum type, or InvalidOperationException is thrown with the type name.
		/// </summary>
		private MonPropertyRow CreateStandardEnumComboBoxEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property) {

			// Do a little checking to see if we know the items, etc.
			List<MonComboBoxItemViewModel> itemsSource;

			//When we display an enum lets see if we have override items for it.
			if (property.Metadata.CustomItems != null) {
				// Each key/value pair becomes one item, in the order CustomItems enumerates them.
				itemsSource = property.Metadata.CustomItems.Select(x => new MonComboBoxItemViewModel( x.Key, x.Value)).ToList();
			} else if (!MonStandardEditorBuilderBase.ItemsSource.TryGetValue(property.Descriptor.PropertyType, out itemsSource)) {
				throw new InvalidOperationException("Failed to find source items for " + property.Descriptor.PropertyType.Name);
			}


			return CreateStandardEnumComboBoxEditor(bound, model, property, itemsSource);

		}

		/// <summary>
		/// Builds a two-state combo box for a bool property. Only Boolean properties reach this
		/// method, so both Convert nodes convert bool to bool.
		/// </summary>
		private MonPropertyRow CreateStandardBooleanComboBoxEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow();

			if (ShouldDisplayLabels) {
				row.Add(CreateDisplayTextLabel(bound, property));
			}

			var targetParam = Expression.Parameter(model.TargetType, "target");
			var valueParam = Expression.Parameter(typeof(bool), "value");

			var accessor = Expression.Property(targetParam, property.Descriptor.Name);
			var getterExpression = Expression.Lambda<Func<TSource, bool>>(Expression.Convert(accessor, typeof(bool)), targetParam);
			var setterExpression = Expression.Lambda<Action<TSource, bool>>(Expression.Assign(accessor, Expression.Convert(valueParam, property.Descriptor.PropertyType)), targetParam, valueParam);
			var editor = new MonPropertyViewerBooleanComboBoxViewModel<TSource>();
			editor.SetBound(bound);

			// On event enabler/disabler
			IObservable<Boolean> enabler = null;
			if (StandardEnabler != null) {
				enabler = StandardEnabler(bound, model, property);
			}

			var accessorComponent = new MonInputPropertyAccessor<TSource, bool>(x => x.WhenAnyValue(getterExpression).Select(y => Unit.Default), getterExpression.Compile(), setterExpression.Compile(), enabler);
			editor.Initialize(accessorComponent);

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Builds a checkbox. Unlike the other editors, it never adds a separate label row,
		/// whatever ShouldDisplayLabels is. The display name goes on the checkbox's own Label
		/// instead.
		/// </summary>
		private MonPropertyRow CreateStandardCheckboxEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow();

			var targetParam = Expression.Parameter(model.TargetType, "target");
			var valueParam = Expression.Parameter(typeof(bool), "value");

			var accessor = Expression.Property(targetParam, property.Descriptor.Name);
			var getterExpression = Expression.Lambda<Func<TSource, bool>>(accessor, targetParam);
			var setterExpression = Expression.Lambda<Action<TSource, bool>>(Expression.Assign(accessor, valueParam), targetParam, valueParam);
			var editor = new MonPropertyViewerCheckboxViewModel<TSource>{
				Label = property.GetDisplayName()
			};
			editor.SetBound(bound);

			// On event enabler/disabler
			IObservable<Boolean> enabler = null;
			if (StandardEnabler != null) {
				enabler = StandardEnabler(bound, model, property);
			}

			var accessorComponent = new MonInputPropertyAccessor<TSource, bool>(x => x.WhenAnyValue(getterExpression).Select(y => Unit.Default), getterExpression.Compile(), setterExpression.Compile(), enabler);
			editor.Initialize(accessorComponent);

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Builds the ID editor for objects with a text ID. It uses plain lambdas on
		/// IMonUniqueObject&lt;MonTextId&gt; rather than expression trees, so model is used only
		/// for the enabler. Each edit replaces ID with a new MonTextId built from the entered text.
		/// </summary>
		private MonPropertyRow CreateTextIdEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow();

			if (ShouldDisplayLabels) {
				row.Add(CreateDisplayTextLabel(bound, property));
			}

			//Quick special case for ID.
			var editor = new MonPropertyViewerTextFieldViewModel<IMonUniqueObject<MonTextId>>();
			editor.SetBound(bound);

			// On event enabler/disabler
			IObservable<Boolean> enabler = null;
			if (StandardEnabler != null) {
				enabler = StandardEnabler(bound, model, property);
			}

			var accessorComponent = new MonInputPropertyAccessor<IMonUniqueObject<MonTextId>, string>(x => x.WhenAnyValue(y => y.ID).Select(y => Unit.Default), obj => obj.ID.Text, (obj, txt) => {
				obj.ID = new MonTextId(txt);
			}, enabler);
			editor.Initialize(accessorComponent);

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Builds the ID editor for objects with a numeric ID. The ID is displayed as invariant
		/// digits and parsed back with Convert.ToUInt32 under the current culture. Example: "42"
		/// stores MonNumericId(42), a null string stores 0, "-1" throws OverflowException and "abc"
		/// throws FormatException.
		/// </summary>
		private MonPropertyRow CreateNumericIdEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow();

			if (ShouldDisplayLabels) {
				row.Add(CreateDisplayTextLabel(bound, property));
			}

			var editor = new MonPropertyViewerTextFieldViewModel<IMonUniqueObject<MonNumericId>>{
				TextAlignment = TextAlignment.Right
			};
			editor.SetBound(bound);

			// On event enabler/disabler
			IObservable<Boolean> enabler = null;
			if (StandardEnabler != null) {
				enabler = StandardEnabler(bound, model, property);
			}

			var accessorComponent = new MonInputPropertyAccessor<IMonUniqueObject<MonNumericId>, string>(x => x.WhenAnyValue(y => y.ID).Select(y => Unit.Default), obj => obj.ID.Number.ToString(CultureInfo.InvariantCulture), (obj, txt) => {
				uint num = Convert.ToUInt32(txt);
				obj.ID = new MonNumericId(num);
			}, enabler);
			editor.Initialize(accessorComponent);

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Builds a list editor of role permissions. The adapter is fed by the SelectedObject
		/// stream of the nearest IMonPropertyViewerViewModel found from the page, so the list
		/// follows the selected object. Its rows are built from the MonLocalClientAccessInfo type,
		/// and the add button title is set after BuildEditors.
		/// </summary>
		private MonPropertyRow CreateLocalPermissionsEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property) {
			MonPropertyRow row = new MonPropertyRow();

			var adapter = new MonClientAccessContextListAdapter(bound.FindBound<IMonPropertyViewerViewModel>().WhenAnyValue(x => x.SelectedObject));
			var editor = new MonPropertyListViewModel<MonClientAccessContextCollectionViewModel> {
				Hint = Resources.Text_Hint_ListOfRolesWithSpecificPermissions
			};
			editor.SetBound(bound);

			editor.Initialize(adapter);
			editor.BuildEditors(typeof(MonLocalClientAccessInfo));
			editor.StandardAddButton.Title = Resources.Text_Button_Add_Role;

			row.Add(editor);

			return row;
		}

		/// <summary>
		/// Builds the permissions check list for one access-info object. It reads and writes the
		/// Permissions property and uses the CurrentType of the enclosing
		/// MonPropertyViewerViewModel as the target type. The getAccessCategory delegate maps a
		/// type to its MonClientAccessCategory.
		/// </summary>
		private MonPropertyRow CreateLocalPermissionsEditor(MonPropertyPageViewModel bound, Func<Type, MonClientAccessCategory> getAccessCategory) {
			Type targetType = bound.FindBound<MonPropertyViewerViewModel>().CurrentType;
			return CreateClientAccessPermissionsEditor<IMonCommonLocalClientAccessInfo>(bound, x => x.Permissions, x => x.Permissions, (x, value) => x.Permissions = value, getAccessCategory, Resources.Text_CheckList_Permissions, null, targetType);
		}

		/// <summary>
		/// Attempts to create standard/default read/write editors for the property value.
		/// </summary>
		/// <returns> True if there was an editor found/generated, otherwise false </returns>
		public override Boolean TryCreateStandardEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows) {
			//We should not display standard editor for this property...
			if (property.Metadata.EditorOptions == MonGuiEditorOptions.CustomEditor) {
				// Properties marked for a custom editor are left entirely to other builders. No
				// row is added.
				return false;
			}

			//Deal with weird cases first.
			if (property.Descriptor.Name == nameof(IMonUniqueObject<MonTextId>.ID) && typeof(IMonUniqueObject<MonTextId>).IsAssignableFrom(model.TargetType)) {
				rows.Add(CreateTextIdEditor(bound, model, property));
				return true;
			} //ID
			if (property.Descriptor.Name == nameof(IMonUniqueObject<MonNumericId>.ID) && typeof(IMonUniqueObject<MonNumericId>).IsAssignableFrom(model.TargetType)) {
				rows.Add(CreateNumericIdEditor(bound, model, property));
				return true;
			} //ID
			if (property.Descriptor.Name == nameof(IMonTypedValueObject.DataType) && typeof(IMonTypedValueObject).IsAssignableFrom(model.TargetType)) {
				rows.Add(CreateTypeValueObjectEditor(bound, property));
				return true;
			}
			if (typeof(IMonLocalClientAccessObject).IsAssignableFrom(model.TargetType) && property.Descriptor.Name == nameof(IMonLocalClientAccessObject.LocalPermissions)) {
				rows.Add(CreateLocalPermissionsEditor(bound, property));
				return true;
			}
			// Exact type equality is used here, not IsAssignableFrom, so subclasses of
			// MonLocalClientAccessInfo fall through to the type switch.
			if (model.TargetType == typeof(MonLocalClientAccessInfo) && property.Descriptor.Name == nameof(MonLocalClientAccessInfo.Permissions)) {
				rows.Add(CreateLocalPermissionsEditor(bound, type => MonMosUtils.GetObjectAccessCategory(type)));
				return true;
			}
			if (model.TargetType == typeof(MonLocalClientAccessInfoPrototype) && property.Descriptor.Name == nameof(MonLocalClientAccessInfoPrototype.Permissions)) {
				// For prototypes, categories come from a fixed mapping of three group-action
				// settings types. The lambda throws ArgumentOutOfRangeException for any other type
				// it is called with.
				rows.Add(CreateLocalPermissionsEditor(bound, type => {
					if (type == typeof(MonTagGroupActionSettings)) {
						return MonClientAccessCategory.TagGroupActions;
					}
					if (type == typeof(MonTimeSeriesGroupActionSettings)) {
						return MonClientAccessCategory.TimeSeriesGroupActions;
					}
					if (type == typeof(MonExpressionGroupActionSettings)) {
						return MonClientAccessCategory.ExpressionGroupActions;
					}
					throw new ArgumentOutOfRangeException(nameof(type), "Unable to get access category");
				}));
				return true;
			}

			//Switch standard between types
			if (property.Descriptor.PropertyType.IsEnum) {
				rows.Add(CreateStandardEnumComboBoxEditor(bound, model, property));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(String)) {
				rows.Add(CreateStandardTextEditor(bound, model, property));
				return true;
			}
			// The integer converters parse under the current culture, while Single and Double
			// parse under the invariant culture, matching the invariant text shown by the getter.
			// For example, "1.5" stores 1.5 under any locale.
			if (property.Descriptor.PropertyType == typeof(Int32)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToInt32(x)));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(UInt32)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToUInt32(x)));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(Int64)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToInt64(x)));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(UInt64)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToUInt64(x)));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(Single)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToSingle(x, CultureInfo.InvariantCulture)));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(Double)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToDouble(x, CultureInfo.InvariantCulture)));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(Byte)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToByte(x)));
				return true;
			}
			if (property.Descriptor.PropertyType == typeof(UInt16)) {
				rows.Add(CreateStandardNumericEditor(bound, model, property, x => Convert.ToUInt16(x)));
				return true;
			}
			// A Boolean property gets an editor only when EditorOptions asks for CheckBox or
			// ComboBox. Any other option falls through to false.
			if (property.Descriptor.PropertyType == typeof(Boolean)) {
				if (property.Metadata.EditorOptions == MonGuiEditorOptions.CheckBox) {
					rows.Add(CreateStandardCheckboxEditor(bound, model, property));
					return true;
				} else if (property.Metadata.EditorOptions == MonGuiEditorOptions.ComboBox) {
					rows.Add(CreateStandardBooleanComboBoxEditor(bound, model, property));
					return true;
				}
			}

			// Types not listed above, such as DateTime, Decimal or Nullable<Int32>, get no
			// standard editor, and rows is left unchanged.
			return false;
		}

		/// <summary>
		/// Constructs a new instance of a <see cref="MonStandardEditorBuilder{TSource}" />.
		/// </summary>
		public MonStandardEditorBuilder(Boolean shouldDisplayLabels, Func<MonPropertyPageViewModel, MonPropertyViewerObjectInfo, MonPropertyViewerPropertyInfo, IObservable<Boolean>> standardEnabler) : base(shouldDisplayLabels, standardEnabler) { }

	}
}
