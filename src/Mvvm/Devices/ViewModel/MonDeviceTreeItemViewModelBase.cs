/*
 * Device-tree nodes share this base for naming, icons, titles and disabled features. When a new
 * child is created, it picks a default name template from the kind of model the node holds. It
 * maps device model types to icons and titles for display. It switches off group actions and CSV
 * import and export. Each of those switches is paired with an override that throws, so the
 * features stay unreachable. Derived classes still supply child view-models and model adapters.
 */
using System;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.Devices.SubDevice;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel
{
    public abstract class MonDeviceTreeItemViewModelBase<TBoundViewModel, TChildItemViewModel, TModel, TItemModel, TModelAdapter> :
        MonOrganizedNodeViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel, TModelAdapter>
        where TBoundViewModel : IMonViewModelBase
        where TChildItemViewModel : IMonKnownViewModel<TItemModel>, IMonTreeItemViewModel<IMonViewModelBase, TItemModel>
        where TModel : IMonSummaryTrackingObject, IMonTextIdObject, IMonHierarchicalNode<TItemModel>
        where TItemModel : IMonSummaryTrackingObject, IMonTextIdObject
        where TModelAdapter : IMonOrganizedNodeAdapter<TItemModel, IMonTextIdObject>
    {
        protected MonDeviceTreeItemViewModelBase(TBoundViewModel bound, IMonTreeItemViewModelBase parent)
            : base(bound, parent)
        {
        }

        /// <summary>
        /// A device group yields "Device" only when a parameter is given, such as the channel type
        /// the create-device menu items pass. A group with a null parameter falls through to the
        /// base template. Any primary device yields "SubDevice" whatever the parameter is.
        /// </summary>
        protected override string GetNewItemNameTemplate(object p)
        {
            if (Model is IMonDeviceGroup
                && p is not null)
            {
                return "Device";
            }

            if (Model is IMonPrimaryDevice)
            {
                return "SubDevice";
            }

            return base.GetNewItemNameTemplate(p);
        }

        /// <summary>
        /// The switch takes the first pattern that matches, so a model that fits more than one arm
        /// gets the icon of the earliest arm. A null model or an unlisted type gets no icon.
        /// </summary>
        protected override object? GetNodeIcon(TModel? model) => model switch
        {
            MonDeviceManager => MonAdminConstants.IconDevices16,
            MonDeviceGroup => MonAdminConstants.IconFolder16,
            IMonPrimaryDevice => MonAdminConstants.IconDevice16,
            IMonSubDevice => MonAdminConstants.IconSubDevice16,
            _ => null
        };

        /// <summary>
        /// The device manager root is titled with its literal class name. Every other node is
        /// titled with the text of its ID.
        /// </summary>
        protected override String GetNodeTitle(TModel? model)
        {
            if (model is MonDeviceManager)
            {
                return nameof(MonDeviceManager);
            }

            return model.ID.Text;
        }

        /// <summary>
        /// This flag is false, so MakeGroupActionViewModel below throws NotSupportedException if it
        /// is ever reached.
        /// </summary>
        public override bool AllowGroupAction => false;

        protected override IMonEditorTemplateViewModel MakeGroupActionViewModel()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both CSV flags are false. ImportCsvHandlerCore and GenerateExportingCsv therefore only
        /// throw NotSupportedException.
        /// </summary>
        public override bool AllowCsvImport => false;

        public override bool AllowCsvExport => false;

        protected override Task ImportCsvHandlerCore(String filePath)
        {
            throw new NotSupportedException();
        }

        protected override String GenerateExportingCsv()
        {
            throw new NotSupportedException();
        }
    }
}
