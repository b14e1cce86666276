using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.TimeSeries;

namespace Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel
{
    /// <summary>
    /// Import half of the time series group node: CSV files and tags or expressions as data sources.
    /// </summary>
    public abstract partial class MonTimeSeriesGroupItemViewModelBase<TBoundViewModel, TChildItemViewModel, TModel>
        : IMonCsvTreeItemViewModel<IMonViewModelBase, IMonTimeSeriesGroup>, IMonGroupActionTreeItemViewModel<IMonViewModelBase, IMonTimeSeriesGroup>
    {
        #region Import

        /// <summary>
        /// Read or parse failures are caught and shown to the user in an error box instead of being
        /// thrown.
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

        /// <summary>
        /// Asks for a tag or expression group (with its sub-groups when chosen) and then for the
        /// store; one time series per tag or expression is added to this group. Cancelling either
        /// selector imports nothing.
        /// </summary>
        private async Task ImportFromDataSourceHandler()
        {
            var context = Model.Context;

            var source = await MonContextObjectSelectionTreeViewModel.ShowDataSourceNodeSelector(context, null);
            if (source.Result != MonEditorDialogResult.Ok || source.Selection == null)
            {
                return;
            }

            var store = await MonContextObjectSelectionTreeViewModel.ShowDataStoreSelector(context, null);
            if (store.Result != MonEditorDialogResult.Ok)
            {
                return;
            }

            Model.ImportFromDataSources(GetDataSources(source.Selection, source.UseSubgroups).ToList(), store.Selection);
        }

        /// <summary>
        /// The tags or expressions of the group, followed by those of its sub-groups when asked.
        /// </summary>
        private static IEnumerable<IMonTimeSeriesDataSource> GetDataSources(IMonTextIdObject group, bool useSubGroups)
        {
            switch (group)
            {
                case IMonTagGroup tagGroup:
                    return tagGroup.Tags.Cast<IMonTimeSeriesDataSource>().Concat(
                        useSubGroups ? tagGroup.Groups.SelectMany(x => GetDataSources(x, true)) : Enumerable.Empty<IMonTimeSeriesDataSource>());

                case IMonExpressionGroup expressionGroup:
                    return expressionGroup.Expressions.Cast<IMonTimeSeriesDataSource>().Concat(
                        useSubGroups ? expressionGroup.Groups.SelectMany(x => GetDataSources(x, true)) : Enumerable.Empty<IMonTimeSeriesDataSource>());

                default:
                    return Enumerable.Empty<IMonTimeSeriesDataSource>();
            }
        }

        #endregion
    }
}
