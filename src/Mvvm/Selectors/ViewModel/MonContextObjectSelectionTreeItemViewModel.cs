/*
 * A tree node view model for picking one object from several kinds of object: devices, security,
 * tags, scripts and stores. Each node wraps one model object. Its children come from a type switch
 * over that object, filtered by the owning tree view model's NodeFilter. Its title, icon and
 * AllowSelection come from GetNodeInfo when it is initialized. Every child is created with its
 * parent node as both bound and parent, and FindBound uses that chain to reach the owning
 * MonContextObjectSelectionTreeViewModel. The selection window reads AllowSelection to decide
 * whether a double tap may confirm the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel
{
    public class MonContextObjectSelectionTreeItemViewModel : MonTreeItemViewModel<
        IMonViewModelBase,
        MonContextObjectSelectionTreeItemViewModel,
        IMonTextIdObject,
        IMonTextIdObject>
    {
        /// <summary>
        /// An immutable holder for the three values GetNodeInfo works out for a node, so that one
        /// type dispatch fills all of them.
        /// </summary>
        private class MonSelectionInfo
        {
            public MonSelectionInfo(string title, object icon, bool allowSelection)
            {
                Title = title;
                Icon = icon;
                AllowSelection = allowSelection;
            }

            public string Title { get; }
            public object Icon { get; }
            public bool AllowSelection { get; }
        }

        private bool _allowSelection;

        public MonContextObjectSelectionTreeItemViewModel(IMonViewModelBase bound, IMonTreeItemViewModelBase parent)
            : base(bound, parent)
        {
        }

        /// <summary>
        /// Children are built in two steps: first the full list for the node's type, then the
        /// owner's filter. For example, a device manager with 2 groups and 3 devices yields 5
        /// items. If the filter rejects one device, 4 remain. With no filter, all 5 are kept.
        /// </summary>
        protected override IList<IMonTextIdObject> GetChildItems(IMonTextIdObject nodeModel)
        {
            var items = new List<IMonTextIdObject>();
            FillStandardNodes(nodeModel, items);
            // The owner is looked up on every call, so its current NodeFilter is the one applied.
            var owner = this.FindBound<MonContextObjectSelectionTreeViewModel>();
            if (owner.NodeFilter != null)
            {
                items = items.Where(owner.NodeFilter).ToList();
            }
            return items;
        }

        /// <summary>
        /// The item model is not used here. The child only receives this node as both its bound
        /// object and its parent, which keeps the FindBound chain up to the owner intact.
        /// </summary>
        protected override MonContextObjectSelectionTreeItemViewModel CreateItemViewModel(IMonTextIdObject itemModel)
        {
            return new MonContextObjectSelectionTreeItemViewModel(this, this);
        }

        protected override void InitializeCore(IMonTextIdObject model)
        {
            base.InitializeCore(model);
            var owner = this.FindBound<MonContextObjectSelectionTreeViewModel>();
            // When the owner supplies CustomSelectable, it replaces the standard selectability
            // rules completely. Titles and icons are still chosen by type.
            var info = GetNodeInfo(model, owner.CustomSelectable);
            Title = info.Title;
            Icon = info.Icon;
            AllowSelection = info.AllowSelection;
        }

        /// <summary>
        /// Sorting uses a key made of the object type's weight plus the object's alphanumeric ID,
        /// with null as the previous value. Observable.Return emits this key once and then
        /// completes, so the node's display key never changes later.
        /// </summary>
        protected override IObservable<MonValueChanging<MonWeightedAlphanumericItem>> DisplayTextChanged(IMonTextIdObject model)
        {
            var weightedId = new MonWeightedAlphanumericItem(model.ObjectType.GetWeight(), model.AlphanumericId);
            return Observable.Return(new MonValueChanging<MonWeightedAlphanumericItem>(null, weightedId));
        }

        /// <summary>
        /// The type checks run in order and the first match decides the result. Where two
        /// collections are combined, the groups are listed before the items, for example Groups
        /// then Devices. Leaf types such as sub-devices, roles, users, tags, expressions, modules
        /// and store providers add nothing, so those nodes have no children. A type that matches
        /// none of the checks throws ArgumentOutOfRangeException.
        /// </summary>
        protected void FillStandardNodes(IMonTextIdObject nodeModel, List<IMonTextIdObject> items)
        {
            if (nodeModel is MonDeviceManager deviceManager)
            {
                items.AddRange(deviceManager.Groups.Cast<IMonTextIdObject>().Concat(deviceManager.Devices));
                return;
            }
            if (nodeModel is MonDeviceGroup deviceGroup)
            {
                items.AddRange(deviceGroup.Devices);
                return;
            }
            if (nodeModel is IMonPrimaryDevice parentDevice)
            {
                items.AddRange(parentDevice.SubDevices!);
                return;
            }
            // This check comes after IMonPrimaryDevice, so an object that implements both
            // interfaces is treated as a primary device.
            if (nodeModel is IMonSubDevice)
            {
                return;
            }
            if (nodeModel is MonSecurityManager securityManager)
            {
                items.AddRange(securityManager.Roles.Cast<IMonTextIdObject>().Concat(securityManager.Users));
                return;
            }
            if (nodeModel is MonRole)
            {
                return;
            }
            if (nodeModel is MonUser)
            {
                return;
            }
            if (nodeModel is IMonTagGroup tagManager)
            {
                items.AddRange(tagManager.Groups.Cast<IMonTextIdObject>().Concat(tagManager.Tags));
                return;
            }
            if (nodeModel is MonTag)
            {
                return;
            }
            if (nodeModel is MonScriptManager scriptManager)
            {
                // The script manager's children are its groups, then its expressions, then its
                // modules, in that order.
                items.AddRange(scriptManager.Groups.Cast<IMonTextIdObject>().Concat(scriptManager.Expressions).Concat(scriptManager.Modules));
                return;
            }
            if (nodeModel is MonExpressionGroup expressionGroup)
            {
                items.AddRange(expressionGroup.Groups.Cast<IMonTextIdObject>().Concat(expressionGroup.Expressions));
                return;
            }
            if (nodeModel is MonExpression)
            {
                return;
            }
            if (nodeModel is MonModule)
            {
                return;
            }
            if (nodeModel is MonStoreManager storeManager)
            {
                items.AddRange(storeManager.StoreProviders);
                return;
            }
            if (nodeModel is IMonStoreProvider)
            {
                return;
            }
            throw new ArgumentOutOfRangeException(nameof(Model));
        }

        /// <summary>
        /// These are the default rules. Managers and groups can never be selected. Devices and
        /// sub-devices can be selected only when CanBeLinked is true. Roles, users, tags,
        /// expressions, modules and store providers can always be selected. Any other type throws.
        /// </summary>
        private static bool GetStandardSelectable(IMonTrackingObject nodeModel)
        {
            if (nodeModel is MonDeviceManager)
            {
                return false;
            }
            if (nodeModel is MonDeviceGroup)
            {
                return false;
            }
            if (nodeModel is IMonPrimaryDevice parentDevice)
            {
                // A device whose CanBeLinked is false still appears and can still be expanded to
                // show its sub-devices. It just cannot be chosen.
                return parentDevice.CanBeLinked;
            }
            if (nodeModel is IMonSubDevice subDevice)
            {
                return subDevice.CanBeLinked;
            }
            if (nodeModel is MonSecurityManager)
            {
                return false;
            }
            if (nodeModel is MonRole)
            {
                return true;
            }
            if (nodeModel is MonUser)
            {
                return true;
            }
            if (nodeModel is MonTagManager)
            {
                return false;
            }
            if (nodeModel is MonTagGroup)
            {
                return false;
            }
            if (nodeModel is MonTag)
            {
                return true;
            }
            if (nodeModel is MonScriptManager)
            {
                return false;
            }
            if (nodeModel is MonExpressionGroup)
            {
                return false;
            }
            if (nodeModel is MonExpression)
            {
                return true;
            }
            if (nodeModel is MonModule)
            {
                return true;
            }
            if (nodeModel is MonStoreManager)
            {
                return false;
            }
            if (nodeModel is IMonStoreProvider)
            {
                return true;
            }
            throw new ArgumentOutOfRangeException(nameof(nodeModel));
        }

        /// <summary>
        /// Selectability is decided before the type dispatch. Managers get fixed titles, and every
        /// other node uses its ID text. Device, tag and expression groups share the folder icon.
        /// Script managers and modules share the scripts icon.
        /// </summary>
        private static MonSelectionInfo GetNodeInfo(IMonTextIdObject nodeModel, Func<IMonTextIdObject, bool> getSelectable)
        {
            // With a custom predicate, the standard rules and their exception for unknown types
            // are skipped. An unknown type then throws only further down, from this method.
            var allowSelection = getSelectable != null ? getSelectable(nodeModel) : GetStandardSelectable(nodeModel);

            if (nodeModel is MonDeviceManager)
            {
                return new MonSelectionInfo("Devices", MonAdminConstants.IconDevices16, allowSelection);
            }
            if (nodeModel is MonDeviceGroup deviceGroup)
            {
                return new MonSelectionInfo(deviceGroup.ID.Text, MonAdminConstants.IconFolder16, allowSelection);
            }
            if (nodeModel is IMonPrimaryDevice parentDevice)
            {
                return new MonSelectionInfo(parentDevice.ID.Text, MonAdminConstants.IconDevice16, allowSelection);
            }
            if (nodeModel is IMonSubDevice subDevice)
            {
                return new MonSelectionInfo(subDevice.ID.Text, MonAdminConstants.IconSubDevice16, allowSelection);
            }
            if (nodeModel is MonSecurityManager)
            {
                // The security root and the data stores root are the only nodes given a null icon.
                return new MonSelectionInfo("Security", null, allowSelection);
            }
            if (nodeModel is MonRole role)
            {
                return new MonSelectionInfo(role.ID.Text, MonAdminConstants.IconRole16, allowSelection);
            }
            if (nodeModel is MonUser user)
            {
                return new MonSelectionInfo(user.ID.Text, MonAdminConstants.IconUser16, allowSelection);
            }
            if (nodeModel is MonTagManager)
            {
                return new MonSelectionInfo("Tags", MonAdminConstants.IconTag16, allowSelection);
            }
            if (nodeModel is MonTagGroup tagGroup)
            {
                return new MonSelectionInfo(tagGroup.ID.Text, MonAdminConstants.IconFolder16, allowSelection);
            }
            if (nodeModel is MonTag tag)
            {
                return new MonSelectionInfo(tag.ID.Text, MonAdminConstants.IconTag16, allowSelection);
            }
            if (nodeModel is MonScriptManager)
            {
                return new MonSelectionInfo("Scripts", MonAdminConstants.IconScripts16, allowSelection);
            }
            if (nodeModel is MonExpressionGroup expressionGroup)
            {
                return new MonSelectionInfo(expressionGroup.ID.Text, MonAdminConstants.IconFolder16, allowSelection);
            }
            if (nodeModel is MonExpression expression)
            {
                return new MonSelectionInfo(expression.ID.Text, MonAdminConstants.IconExpression16, allowSelection);
            }
            if (nodeModel is MonModule module)
            {
                return new MonSelectionInfo(module.ID.Text, MonAdminConstants.IconScripts16, allowSelection);
            }
            if (nodeModel is MonStoreManager)
            {
                return new MonSelectionInfo("Data Stores", null, allowSelection);
            }
            if (nodeModel is IMonStoreProvider storeProvider)
            {
                return new MonSelectionInfo(storeProvider.ID.Text, MonAdminConstants.IconStores16, allowSelection);
            }
            throw new ArgumentOutOfRangeException(nameof(nodeModel));
        }

        /// <summary>
        /// Search is not available in this selection tree, and any call to it throws
        /// NotSupportedException.
        /// </summary>
        public override void Search()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The value is set only during initialization. RaiseAndSetIfChanged raises change
        /// notification only when the value actually differs.
        /// </summary>
        public bool AllowSelection
        {
            get => _allowSelection;
            private set => this.RaiseAndSetIfChanged(ref _allowSelection, value);
        }
    }
}
