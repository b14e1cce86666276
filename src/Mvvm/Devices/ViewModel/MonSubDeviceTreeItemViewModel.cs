/*
 * Builds a tree node for a sub-device whose child nodes are again sub-device nodes, so nesting
 * goes as deep as the sub-device model does.
 */
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Devices.SubDevice;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonSubDeviceTreeItemViewModel : MonDeviceTreeItemViewModelBase<IMonTreeItemViewModelBase, MonSubDeviceTreeItemViewModel, IMonSubDevice, IMonSubDevice, MonDeviceAdapter>
    {
        public MonSubDeviceTreeItemViewModel(IMonTreeItemViewModelBase parent) : base(parent, parent)
        {
        }

        protected override MonSubDeviceTreeItemViewModel CreateItemViewModel(IMonSubDevice itemModel)
        {
            // Every child is a sub-device node with this node as its parent, whatever the item
            // model holds.
            return new MonSubDeviceTreeItemViewModel(this);
        }

        protected override MonDeviceAdapter CreateModelAdapter(IMonSubDevice model)
        {
            // Sub-device nodes use the same adapter type as the root node, but here it wraps a
            // single sub-device rather than the device manager.
            return new MonDeviceAdapter(model);
        }
    }
}
