/*
 * Builds the device tree for the devices document, which shows the device manager model under a
 * single root item.
 */
using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Core.Devices;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public sealed class MonDeviceTreeViewModel : MonTrackedTreeViewModel<MonDevicesDocumentViewModel, MonRootDeviceTreeItemViewModel, MonDeviceManager>
    {
        public MonDeviceTreeViewModel(MonDevicesDocumentViewModel bound)
            : base(bound)
        {
        }

        /// <summary>
        /// The root is initialized with the manager model before it is returned. The list always
        /// has exactly one element, and the document's toolbar depends on that when it takes the
        /// first item.
        /// </summary>
        protected override IList<MonRootDeviceTreeItemViewModel> InitializeRootItems(MonDeviceManager model)
        {
            var deviceTree = new MonRootDeviceTreeItemViewModel(this);
            deviceTree.Initialize(model);

            return new List<MonRootDeviceTreeItemViewModel>() { deviceTree };
        }
    }
}
