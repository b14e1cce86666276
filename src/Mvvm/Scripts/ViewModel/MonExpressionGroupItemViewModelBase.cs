/*
 * Serves as the shared base for tree nodes that hold a group of script expressions, whether the
 * node is the root or a nested group. Each node builds a collection view model bound back to
 * itself and an adapter over its group model. Search filtering, title and icon depend on the
 * node's model and on whether it is the root. The node turns on CSV import, CSV export and group
 * actions. A failed CSV import is reported in an error message box rather than thrown.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Scripts.Model;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel;
using Briretec.Mos.Core.Utils;
using System.IO;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel {
    public abstract class MonExpressionGroupItemViewModelBase<TBoundViewModel, TChildItemViewModel, TModel> : MonOrganizedNodeWithCollectionViewModel<MonExpressionCollectionViewModel, TBoundViewModel, TChildItemViewModel, TModel, IMonExpressionGroup, MonExpression, MonExpressionAdapter>, IMonCsvTreeItemViewModel<IMonViewModelBase, IMonExpressionGroup>, IMonGroupActionTreeItemViewModel<IMonViewModelBase, IMonExpressionGroup>
        where TBoundViewModel : IMonViewModelBase
        where TChildItemViewModel : MonViewModelBase<IMonExpressionGroup>, IMonTreeItemViewModel<IMonViewModelBase, IMonExpressionGroup>
        where TModel : IMonExpressionGroup, IMonUniqueObject<MonTextId> {
        #region Constructor
        protected MonExpressionGroupItemViewModelBase(TBoundViewModel bound, IMonTreeItemViewModelBase parent) : base(bound, parent)
            { }
        #endregion Constructor
        #region Methods
        #region MonTreeItemViewModelBase
        /// <summary>
        /// An element matches if either its ID text or its comment contains the search text,
        /// ignoring case; a null comment counts as no match, so searching "tmp" finds an expression
        /// with ID "Tmp1" whatever its comment.
        /// </summary>
        protected override bool CheckSearchCriteria(string searchText, MonExpression element) =>
            element.ID.Text.Contains(searchText, StringComparison.OrdinalIgnoreCase)
            || (element.Comment?.Contains(searchText, StringComparison.OrdinalIgnoreCase) ?? false);
        /// <summary>
        /// The model argument is not read here; the new collection gets its link to the data by
        /// being bound to this node before it is returned.
        /// </summary>
        protected override MonExpressionCollectionViewModel CreateAssociatedCollection(TModel model) {
            var result = new MonExpressionCollectionViewModel();
            result.SetBound(this);
            return result;
        }
        protected override MonExpressionAdapter CreateModelAdapter(TModel model) => new MonExpressionAdapter(model);
        /// <summary>
        /// IsRoot picks the icon: the root shows the expression icon and every other group shows a
        /// folder.
        /// </summary>
        protected override object GetNodeIcon(TModel model) => IsRoot ? MonAdminConstants.IconExpression16 : MonAdminConstants.IconFolder16;
        /// <summary>
        /// The root always shows the fixed title "Expressions", while nested groups show their own
        /// id text.
        /// </summary>
        protected override string GetNodeTitle(TModel model) => IsRoot ? "Expressions" : model.GetId().ToString();
        #endregion MonTreeItemViewModelBase
        #region IMonCsvTreeItemViewModel
        /// <summary>
        /// Any exception from reading the file or parsing its text is caught, and its message is
        /// placed into the error message box text.
        /// </summary>
        protected override async Task ImportCsvHandlerCore(string filePath) {
            try {
                var text = await File.ReadAllTextAsync(filePath);
                // The whole file is read into memory first, and the group model then parses and
                // applies the full text in one call.
                Model.ImportCsv(text);
            } catch (Exception ex) {
                await MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(
                    string.Format(Resources.Error_ImportCsvHandler_FailedToParseDataFromCsvFile, ex.Message),
                    MonBrandingUtils.FULL_APPLICATION_NAME,
                    MonMessageBoxButton.OK,
                    MonMessageBoxImage.Error));
            }
        }

        /// <summary>
        /// Export hands this node's group model to the script manager, which produces the CSV text.
        /// </summary>
        protected override string GenerateExportingCsv() => MonScriptManager.ExportCsv(this.Model);
        #endregion IMonCsvTreeItemViewModel

        #region IMonGroupActionTreeItemViewModel
        /// <summary>
        /// Each call creates new default settings and a new group action view model, binds it to
        /// this node and then initializes it with those settings.
        /// </summary>
        protected override IMonEditorTemplateViewModel MakeGroupActionViewModel() {
            var groupActionSettings = new MonExpressionGroupActionSettings();
            var result = new MonGroupActionViewModel<MonExpressionGroupActionSettings>();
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
        /// <summary>
        /// The explicit interface member exposes the strongly typed model as a plain expression
        /// group.
        /// </summary>
        IMonExpressionGroup IMonKnownViewModel<IMonExpressionGroup>.Model => Model;
        #endregion Explicit properties
    }
}
