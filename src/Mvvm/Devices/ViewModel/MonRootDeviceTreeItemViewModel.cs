/*
 * Forms the top node of the device tree. It wraps the device manager in a device adapter and picks
 * a child view model by the runtime type of each item. Group items and primary device items each
 * get their own node type with this node as parent, and any other item type throws.
 */
using Briretec.Common.Infrastructure.Errors;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Devices.SubDevice;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonRootDeviceTreeItemViewModel : MonDeviceTreeItemViewModelBase<MonDeviceTreeViewModel, IMonTreeItemViewModel<IMonTreeItemViewModelBase, IMonDeviceTreeObject>,
        MonDeviceManager, IMonDeviceTreeObject, MonDeviceAdapter>
    {
        public MonRootDeviceTreeItemViewModel(MonDeviceTreeViewModel bound) : base(bound, null)
        {
        }

        /// <summary>
        /// The type tests run in order, so an item that is both a MonDeviceGroup and an
        /// IMonPrimaryDevice becomes a group node.
        /// </summary>
        protected override IMonTreeItemViewModel<IMonTreeItemViewModelBase, IMonDeviceTreeObject> CreateItemViewModel(IMonDeviceTreeObject itemModel)
        {
            if (itemModel is MonDeviceGroup)
            {
                return new MonDeviceGroupTreeItemViewModel(this);
            }

            if (itemModel is IMonPrimaryDevice)
            {
                return new MonPrimaryDeviceTreeItemViewModel(this);
            }

            // An item of any other type throws here instead of being skipped.
            throw new SomethingWentWrongException("Unexpected item model");
        }

        protected override MonDeviceAdapter CreateModelAdapter(MonDeviceManager model)
        {
            // Each call wraps the given manager in a new adapter.
            return new MonDeviceAdapter(model);
        }
    }
}
