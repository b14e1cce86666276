/*
 * Supplies the display text for one OPC UA CSV import item in a simplified collection, as a single
 * change notification.
 */
using System;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Client.Utils;
using Briretec.Mos.Core.Utils;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.ViewModel
{
    public class MonOpcUaImportItemCollectionViewModel : MonSimplifiedCollectionItem<MonOpcUaCsvImportItemModel>
    {
        //--------------------------------------------------------------------------------------------
        protected override IObservable<MonValueChanging<MonAlphanumericExpression>> 
            DisplayTextChanged(MonOpcUaCsvImportItemModel model)
        {
            // The text joins the node id and data type name with "@", so node id "ns=2;i=5" of
            // type Double shows as "ns=2;i=5@Double".
            var newText = MonAlphanumericExpression.GenerateAsText(this.Model.NodeId + "@" + Model.DataType.Name);
            // Observable.Return emits this one value and then completes, with a null old value.
            return Observable.Return(new MonValueChanging<MonAlphanumericExpression>(
                oldValue: null,
                newValue: newText));
        }
    }
}
