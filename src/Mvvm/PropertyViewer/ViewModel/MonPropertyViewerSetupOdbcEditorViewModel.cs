/*
 * Drop-down editor that sets up a database on the ODBC channel selected in the property viewer.
 * AfterInitialize adds three menu items, each carrying a syntax option as its parameter.
 * OwnerSelectionChanged tracks the selected channel, and the click handler applies the chosen
 * syntax to it.
 */
using ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Stores.DataConnectors;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Stores.DataConnectors.Addresses;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerSetupOdbcEditorViewModel : MonPropertyViewerDropDownButtonEditorViewModel<IMonOdbcChannel, Unit>
    {
        #region Data members

        /// <summary>
        /// Null when nothing is selected or when the selection's model is not an IMonOdbcChannel.
        /// </summary>
        private IMonOdbcChannel _currentOdbc;

        #endregion

        protected override Unit DefaultValue => default;

        protected override void AfterInitialize(MonInputPropertyAccessor<IMonOdbcChannel, Unit> model)
        {
            base.AfterInitialize(model);

            AddMenuItem("MS Access (MS Excel)", MonMutableSyntaxOptions.ExcelSyntax);
            AddMenuItem("PostgreSQL", MonMutableSyntaxOptions.PostgresSyntax);
            AddMenuItem("SQLite", MonMutableSyntaxOptions.SqliteSyntax);
        }

        protected override void OwnerSelectionChanged(IMonViewModelBase selectedObject)
        {
            base.OwnerSelectionChanged(selectedObject);
            _currentOdbc = selectedObject?.UnknownModel as IMonOdbcChannel;
        }

        protected override Task ClickCommandHandler(object parameter)
        {
            // Parameters that are not IMonExpressionDisplayOptions are ignored. The work is
            // synchronous, so a completed task is returned.
            if (parameter is IMonExpressionDisplayOptions syntax)
                _currentOdbc.SetupDatabase(syntax);
            
            
            return Task.CompletedTask;
        }
    }
}
