/*
 * Tree view model for one device group, whose children are primary-device view models. The
 * inherited base builds them through CreateItemViewModel and reaches the group's model through a
 * MonDeviceAdapter from CreateModelAdapter.
 */
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Devices;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonDeviceGroupTreeItemViewModel
        : MonDeviceTreeItemViewModelBase<
            IMonTreeItemViewModelBase,
            MonPrimaryDeviceTreeItemViewModel,
            IMonDeviceGroup,
            IMonPrimaryDevice,
            MonDeviceAdapter>
    {
        /// <summary>
        /// The same parent is passed for both base constructor arguments.
        /// </summary>
        public MonDeviceGroupTreeItemViewModel(IMonTreeItemViewModelBase parent) : base(parent, parent)
        {
        }

        /// <summary>
        /// The child view model receives only this group as its parent.
        /// </summary>
        protected override MonPrimaryDeviceTreeItemViewModel CreateItemViewModel(IMonPrimaryDevice itemModel)
        {
            return new MonPrimaryDeviceTreeItemViewModel(this);
        }
        protected override MonDeviceAdapter CreateModelAdapter(IMonDeviceGroup model)
        {
            return new MonDeviceAdapter(model);
        }
    }
}
