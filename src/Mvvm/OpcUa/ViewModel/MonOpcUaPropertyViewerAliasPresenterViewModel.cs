/*
 * Supplies the alias list page of the OPC UA property viewer: when the presenter builds its inner
 * view, it creates an aliases document tied back to this presenter through SetBound.
 */
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Core.OpcUa;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaPropertyViewerAliasPresenterViewModel : MonPropertyViewerPresenterControlViewModel<MonOpcUaAliasesDocumentViewModel, MonOpcUaManager>
    {
        protected override MonOpcUaAliasesDocumentViewModel CreateInnerViewModel(MonOpcUaManager model)
        {
            MonOpcUaAliasesDocumentViewModel result = new MonOpcUaAliasesDocumentViewModel();
            result.SetBound(this);
            return result;
        }
    }
}
