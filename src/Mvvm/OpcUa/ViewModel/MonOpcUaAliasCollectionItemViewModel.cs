using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.OpcUa;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    /// <summary>
    /// One row of the alias list; the grid reads ID, Name and Target straight from the model.
    /// </summary>
    public class MonOpcUaAliasCollectionItemViewModel : MonCollectionItem<MonOpcUaAlias>
    {
    }
}
