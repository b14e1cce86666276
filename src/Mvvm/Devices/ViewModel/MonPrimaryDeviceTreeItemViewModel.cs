/*
 * Tree node for a primary device. Its children are sub-device nodes, and its model is reached
 * through a device adapter. The parent node is passed as both the bound view-model and the tree
 * parent.
 */
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Devices.SubDevice;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonPrimaryDeviceTreeItemViewModel : MonDeviceTreeItemViewModelBase<IMonTreeItemViewModelBase, MonSubDeviceTreeItemViewModel, IMonPrimaryDevice, IMonSubDevice, MonDeviceAdapter>
    {
        public MonPrimaryDeviceTreeItemViewModel(IMonTreeItemViewModelBase? parent)
            : base(parent, parent)
        {
        }

        /// <summary>
        /// The child is constructed with only this node as its parent; the sub-device model is not
        /// passed to the constructor.
        /// </summary>
        protected override MonSubDeviceTreeItemViewModel CreateItemViewModel(IMonSubDevice itemModel)
        {
            return new MonSubDeviceTreeItemViewModel(this);
        }

        /// <summary>
        /// A new adapter wraps the primary device model, which may be null.
        /// </summary>
        protected override MonDeviceAdapter CreateModelAdapter(IMonPrimaryDevice? model)
        {
            return new MonDeviceAdapter(model);
        }
    }
}
