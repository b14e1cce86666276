/*
 * Ties the modules document to module items. Each list entry gets a new empty
 * MonModuleCollectionItemViewModel, and data operations go through a MonModuleCollectionAdapter
 * built from the script manager.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
  public class MonModulesCollectionViewModel : MonUniversalContextCollectionViewModel<MonModulesDocumentViewModel,
    MonModuleCollectionItemViewModel, MonScriptManager, MonModule, MonModuleCollectionAdapter>
  {

    public MonModulesCollectionViewModel(MonModulesDocumentViewModel bound) : base(bound)
    {
    }

    protected override MonModuleCollectionItemViewModel CreateItemViewModel()
    {
      return new MonModuleCollectionItemViewModel();
    }

    protected override MonModuleCollectionAdapter CreateAdapter(MonScriptManager model)
    {
      return new MonModuleCollectionAdapter(model);
    }
  }
}
