/*
 * Builds the property-viewer editors for a role. The page layout depends on the page title: the
 * "*" page gets an auto-sized column beside a stretching one, and other pages get two equal star
 * columns. For each role permission property, the base editor is generated first and a custom row
 * is then appended. Configuration permissions become a checklist of flag bits, and per-object
 * client permissions use the shared client-access editor. All custom editors share one enabler
 * that is false when nothing is selected or the selected role is the super role; the same enabler
 * also locks the ID field.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Permissions;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Roles.ViewModel
{
    public class MonRolePropertyViewerViewModel : MonPropertyViewerViewModel
    {
        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            if (page.Title == "*")
            {
                // In the "*" layout the second row is the only star row, so its weight of 100 acts
                // like 1: it takes all the height left after the auto-sized first row.
                page.Rows.Add(new MonPropertyRowViewModel {Height = GridLength.Auto});
                page.Rows.Add(new MonPropertyRowViewModel {Height = new GridLength(100, GridUnitType.Star)});

                page.Columns.Add(new MonPropertyColumnViewModel {Width = GridLength.Auto});
                page.Columns.Add(new MonPropertyColumnViewModel {Width = new GridLength(1, GridUnitType.Star)});
            }
            else
            {
                // Other pages use one row filling the height and two columns that split the width
                // equally.
                page.Rows.Add(new MonPropertyRowViewModel {Height = new GridLength(1, GridUnitType.Star)});

                page.Columns.Add(new MonPropertyColumnViewModel {Width = new GridLength(1, GridUnitType.Star)});
                page.Columns.Add(new MonPropertyColumnViewModel {Width = new GridLength(1, GridUnitType.Star)});
            }
        }

        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property,
            List<MonPropertyRow> rows, int editorCount)
        {
            // The base editor runs first, so every custom row below is appended after any rows the
            // base added for the same property.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

            // Only properties of role objects get custom editors here; other target types get
            // nothing beyond the base output.
            if (model.TargetType == typeof(MonRole))
            {
                if (property.Descriptor.Name == nameof(MonRole.GeneralPermissions))
                {
                    // Configuration permission properties are flag enums. The getter widens each
                    // value to long and the setter casts the long back, so one checklist builder
                    // serves every enum type passed as T.
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.GeneralPermissions,
                        x => (long) x.GeneralPermissions,
                        (x, v) => x.GeneralPermissions = (MonGeneralPermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.SecurityPermissions))
                {
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.SecurityPermissions,
                        x => (long) x.SecurityPermissions,
                        (x, v) => x.SecurityPermissions = (MonSecurityPermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.SecurityClientPermissions))
                {
                    // Client permission properties pass their MonClientAccessPermissions value
                    // through unchanged; the last argument is the object type handed to the shared
                    // builder together with the access-category lookup.
                    rows.Add(CreateRoleClientPermissionsEditor<MonRole>(bound, x => x.SecurityClientPermissions,
                        x => x.SecurityClientPermissions,
                        (x, v) => x.SecurityClientPermissions = v, typeof(MonUser)));
                }
                else if (property.Descriptor.Name == nameof(MonRole.DevicePermissions))
                {
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.DevicePermissions,
                        x => (long) x.DevicePermissions,
                        (x, v) => x.DevicePermissions = (MonDevicePermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.DeviceClientPermissions))
                {
                    rows.Add(CreateRoleClientPermissionsEditor<MonRole>(bound, x => x.DeviceClientPermissions,
                        x => x.DeviceClientPermissions,
                        (x, v) => x.DeviceClientPermissions = v, typeof(IMonDeviceBase)));
                }
                else if (property.Descriptor.Name == nameof(MonRole.TagPermissions))
                {
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.TagPermissions,
                        x => (long) x.TagPermissions,
                        (x, v) => x.TagPermissions = (MonTagPermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.TagClientPermissions))
                {
                    rows.Add(CreateRoleClientPermissionsEditor<MonRole>(bound, x => x.TagClientPermissions,
                        x => x.TagClientPermissions,
                        (x, v) => x.TagClientPermissions = v, typeof(MonTag)));
                }
                else if (property.Descriptor.Name == nameof(MonRole.TimeSeriesPermissions))
                {
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.TimeSeriesPermissions,
                        x => (long) x.TimeSeriesPermissions,
                        (x, v) => x.TimeSeriesPermissions = (MonTimeSeriesPermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.TimeSeriesClientPermissions))
                {
                    rows.Add(CreateRoleClientPermissionsEditor<MonRole>(bound, x => x.TimeSeriesClientPermissions,
                        x => x.TimeSeriesClientPermissions,
                        (x, v) => x.TimeSeriesClientPermissions = v, typeof(MonTimeSeries)));
                }
                else if (property.Descriptor.Name == nameof(MonRole.OpcUaPermissions))
                {
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.OpcUaPermissions,
                        x => (long) x.OpcUaPermissions,
                        (x, v) => x.OpcUaPermissions = (MonOpcUaPermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.StorePermissions))
                {
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.StorePermissions,
                        x => (long) x.StorePermissions,
                        (x, v) => x.StorePermissions = (MonStorePermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.StoreClientPermissions))
                {
                    rows.Add(CreateRoleClientPermissionsEditor<MonRole>(bound, x => x.StoreClientPermissions,
                        x => x.StoreClientPermissions,
                        (x, v) => x.StoreClientPermissions = v, typeof(IMonStoreProvider)));
                }
                else if (property.Descriptor.Name == nameof(MonRole.ScriptPermissions))
                {
                    rows.Add(CreateRoleConfigPermissionsEditor(bound, x => x.ScriptPermissions,
                        x => (long) x.ScriptPermissions,
                        (x, v) => x.ScriptPermissions = (MonScriptPermissions) v));
                }
                else if (property.Descriptor.Name == nameof(MonRole.ScriptClientPermissions))
                {
                    rows.Add(CreateRoleClientPermissionsEditor<MonRole>(bound, x => x.ScriptClientPermissions,
                        x => x.ScriptClientPermissions,
                        (x, v) => x.ScriptClientPermissions = v, typeof(MonExpression)));
                }
                else if (property.Descriptor.Name == nameof(MonRole.Description))
                {
                    // Description gets a label row plus a multi-line text field.
                    rows.Add(CreateDescriptionEditor(bound, property));
                }
            }
        }


        protected override IObservable<bool> GetStandardEnabler(MonPropertyPageViewModel page,
            MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property)
        {
            // Only a role's ID swaps in the admin enabler, so the field is locked while the super
            // role, or nothing, is selected; every other property keeps the base rule.
            if (model.TargetType == typeof(MonRole) && property.Descriptor.Name == nameof(MonRole.ID))
            {
                return GetIsNotAdminEnabler();
            }

            return base.GetStandardEnabler(page, model, property);
        }


        private IObservable<bool> GetIsNotAdminEnabler()
        {
            // The result is re-evaluated each time SelectedObject changes. A null selection or a
            // null model yields false, as does the super role. Each call builds a new observable.
            return this.WhenAnyValue(x => x.SelectedObject).Select(x =>
            {
                var role = (MonRole) x?.UnknownModel;
                return role != null && !MonRole.IsSuperRole(role);
            });
        }


        private MonPropertyRow CreateRoleClientPermissionsEditor<T>(MonPropertyPageViewModel bound,
            System.Linq.Expressions.Expression<Func<T, MonClientAccessPermissions>> getterExpression,
            Func<T, MonClientAccessPermissions> getter,
            Action<T, MonClientAccessPermissions> setter, Type objectToCategory)
        {
            // The header text is fixed, and editing follows the same super-role enabler as the
            // other role editors.
            var row = MonStandardEditorBuilderBase.CreateClientAccessPermissionsEditor(bound, getterExpression, getter,
                setter, x => MonMosUtils.GetObjectAccessCategory(x), "User Permissions", GetIsNotAdminEnabler(),
                objectToCategory);
            row.NextBlock = true;
            return row;
        }

        private MonPropertyRow CreateRoleConfigPermissionsEditor<T>(MonPropertyPageViewModel bound,
            System.Linq.Expressions.Expression<Func<MonRole, T>> getterExpression,
            Func<MonRole, long> getter,
            Action<MonRole, long> setter)
        {
            // One checklist is built per property. T is used only to enumerate the flags, while
            // reads and writes go through the long-based getter and setter.
            var group = new MonPropertyViewerCheckListViewModel<MonRole> {Header = "Configuration Permissions"};
            group.SetBound(bound);

            // The accessor refreshes whenever the property named by getterExpression changes. Each
            // change is mapped to Unit, so only the fact of a change is signalled, and values
            // travel through the long delegates.
            var accessor = new MonInputPropertyAccessor<MonRole, long>(
                x => x.WhenAnyValue(getterExpression).Select(y => Unit.Default),
                x => getter(x), (x, value) => setter(x, value), GetIsNotAdminEnabler(), commandObservable: null);
            group.Initialize(accessor);

            // Each enum member becomes one checkbox indexed by its bit position. Unboxing to long
            // requires T's underlying type to be long; an int-based enum would throw
            // InvalidCastException here.
            foreach (var value in Enum.GetValues(typeof(T)))
            {
                var flags = (long) value;
                // Members equal to 0 or -1 and members marked obsolete get no checkbox.
                if (flags == 0 || flags == -1 || MonMosUtils.IsObsolete(typeof(T), value.ToString()))
                    continue;

                var name = MonMosUtils.GetDisplayName(typeof(T), value.ToString());
                // For example, a member of value 8 gets index (int)Math.Log2(8) = 3, and a member
                // of value 1 gets index 0.
                var index = flags == -1 ? -1 : (int) Math.Log2(flags);

                group.Checkboxes.Add(new MonPropertyViewerCheckListItemViewModel(group, index) {Title = name});
            }

            return new MonPropertyRow(group);
        }


        private MonPropertyRow CreateDescriptionEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            // The row holds the standard display-name label first, then the text field added
            // below.
            var row = new MonPropertyRow
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerTextFieldViewModel<MonRole>
            {
                AcceptReturn = true
            };
            // The order matches the checklist builder: the editor is bound to the page first and
            // only later initialized with its accessor.
            editor.SetBound(bound);

            // Changes to Description drive the refresh, and writes are enabled only for roles
            // other than the super role.
            var accessor = new MonInputPropertyAccessor<MonRole, string>(
                (x) => x.WhenAnyValue(y => y.Description).Select(y => Unit.Default),
                x => x.Description, (exp, text) => { exp.Description = text; }, GetIsNotAdminEnabler(),
                commandObservable: null);

            // The field spans two columns, which is every column either page layout defines, so it
            // takes the full width below its label.
            editor.GridColumnSpan = 2;
            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }
    }
}
