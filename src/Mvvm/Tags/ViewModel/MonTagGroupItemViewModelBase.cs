using System;
using System.IO;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Tags;

namespace Briretec.Mos.Administrator.Mvvm.Tags.ViewModel
{
    /// <summary>
    /// Shared base for tag group tree nodes; each node exposes its group's tags as a collection,
    /// and supports CSV import/export and group actions.
    /// </summary>
    public abstract class MonTagGroupItemViewModelBase<TBoundViewModel, TChildItemViewModel, TModel>
        : MonOrganizedNodeWithCollectionViewModel<MonTagCollectionViewModel, TBoundViewModel, TChildItemViewModel, TModel, IMonTagGroup, MonTag, MonTagAdapter>,
            IMonCsvTreeItemViewModel<IMonViewModelBase, IMonTagGroup>, IMonGroupActionTreeItemViewModel<IMonViewModelBase, IMonTagGroup>
        where TBoundViewModel : IMonViewModelBase
        where TChildItemViewModel : MonViewModelBase<IMonTagGroup>, IMonTreeItemViewModel<IMonViewModelBase, IMonTagGroup>
        where TModel : IMonTagGroup, IMonUniqueObject<MonTextId>
    {
        #region Constructor
        protected MonTagGroupItemViewModelBase(TBoundViewModel bound, IMonTreeItemViewModelBase parent) : base(bound, parent)
        {
        }
        #endregion Constructor

        #region Methods
        #region MonTreeItemViewModelBase
        /// <summary>
        /// Matches when the search text appears in the tag ID or its comment, ignoring case.
        /// </summary>
        protected override bool CheckSearchCriteria(string searchText, MonTag element) =>
            element.ID.Text.Contains(searchText, StringComparison.OrdinalIgnoreCase)
            || (element.Comment?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false);

        protected override MonTagCollectionViewModel CreateAssociatedCollection(TModel model)
        {
            var result = new MonTagCollectionViewModel();
            result.SetBound(this);
            return result;
        }

        protected override MonTagAdapter CreateModelAdapter(TModel model) => new MonTagAdapter(model);

        /// <summary>
        /// Only the root node shows the tag icon and the fixed title "Tags"; nested groups show a
        /// folder icon with the group's ID.
        /// </summary>
        protected override object GetNodeIcon(TModel model) => IsRoot ? MonAdminConstants.IconTag16 : MonAdminConstants.IconFolder16;

        protected override string GetNodeTitle(TModel model) => IsRoot ? "Tags" : model.GetId().ToString();
        #endregion MonTreeItemViewModelBase

        #region IMonCsvTreeItemViewModel
        /// <summary>
        /// Read or parse failures are shown to the user in an error box instead of being thrown.
        /// </summary>
        protected override async Task ImportCsvHandlerCore(string filePath)
        {
            try
            {
                var text = await File.ReadAllTextAsync(filePath);
                Model.ImportCsv(text);
            }
            catch (Exception ex)
            {
                await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(
                    string.Format(Resources.Error_ImportCsvHandler_FailedToParseDataFromCsvFile, ex.Message),
                    MonBrandingUtils.FULL_APPLICATION_NAME,
                    MonMessageBoxButton.OK,
                    MonMessageBoxImage.Error));
            }
        }

        protected override string GenerateExportingCsv() => MonTagManager.ExportCsv(Model);
        #endregion IMonCsvTreeItemViewModel

        #region IMonGroupActionTreeItemViewModel
        /// <summary>
        /// A fresh settings object and view model are created on every call.
        /// </summary>
        protected override IMonEditorTemplateViewModel MakeGroupActionViewModel()
        {
            var groupActionSettings = new MonTagGroupActionSettings();
            var result = new MonGroupActionViewModel<MonTagGroupActionSettings>();
            result.SetBound(this);
            result.Initialize(groupActionSettings);
            return result;
        }
        #endregion IMonGroupActionTreeItemViewModel
        #endregion Methods

        #region Derived properties
        public override bool AllowCsvImport => true;
        public override bool AllowCsvExport => true;
        public override bool AllowGroupAction => true;
        #endregion Derived properties

        #region Explicit properties
        IMonTagGroup IMonKnownViewModel<IMonTagGroup>.Model => Model;
        #endregion Explicit properties
    }
}
