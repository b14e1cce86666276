/*
 * Adapts MonScriptManager's module list to the generic collection adapter. It forwards reads,
 * creation, deletion by item or by span, and copying to the manager's module methods.
 */
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using System.Collections.Generic;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
  public class MonModuleCollectionAdapter : MonUniversalContextCollectionAdapter<MonScriptManager, MonModule>
  {
    public MonModuleCollectionAdapter(MonScriptManager model) : base(model)
    {
    }

    public override IEnumerable<MonModule> GetItems()
    {
      return Model.Modules;
    }

    public override MonModule CreateItem(MonTextId newId, object parameter)
    {
      return Model.CreateModule(newId);
    }

    public override void DeleteItems(IList<MonModule> oldItems)
    {
      Model.DeleteModules(oldItems);
    }

    /// <summary>
    /// Deletes count modules starting at index, in the manager's module order.
    /// </summary>
    public override void DeleteSpan(int index, int count)
    {
      Model.DeleteModules(index, count);
    }

    public override IList<MonModule> CopyItems(MonTextId[] newIds, MonStrongPath[] paths)
    {
      // Copies the modules found at the given paths under the new IDs.
      return Model.CopyModules(newIds, paths);
    }

    public override IList<MonModule> CopyItems(MonTextId[] newIds, int index, int count)
    {
      return Model.CopyModules(newIds, index, count);
    }

    public override bool ContainsId(MonTextId id)
    {
      // The ID lookup goes through the manager's internal hierarchical-node collection, reached by
      // casting Model.
      return ((IMonHierarchicalNodeInternal<MonTextId, MonModule>)Model).Collection.ContainsId(id);
    }
  }
}
