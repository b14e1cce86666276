/*
 * Item view model for MonModule entries, adding nothing to the generic collection item.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
  public class MonModuleCollectionItemViewModel : MonContextCollectionItem<MonModule>
  {
  }
}
