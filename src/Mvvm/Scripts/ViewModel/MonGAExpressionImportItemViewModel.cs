/*
 * Adds or removes the referenced module's ID in a group action's ModuleIds, replacing the array
 * each time.
 */
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Core.GroupActions;
using System.Collections.Generic;
using System.Linq;
using Briretec.Mos.Core.ObjectModel;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
  public class MonGAExpressionImportItemViewModel : MonReferenceListItemViewModel<Core.Scripts.MonModule, MonExpressionGroupActionSettings, Core.ObjectModel.MonTextId>
  {
    protected override void AddReferenceTo(MonExpressionGroupActionSettings owner)
    {
      // A null list becomes a one-element array; otherwise the ID is appended, e.g. [A] plus B
      // gives [A, B], and duplicates are kept.
      owner.ModuleIds = owner.ModuleIds == null ? new MonTextId[] { Model.Subject.ID } :
        owner.ModuleIds.Concat(new MonTextId[] { Model.Subject.ID }).ToArray();
    }

    protected override void RemoveReferenceFrom(MonExpressionGroupActionSettings owner)
    {
      List<MonTextId> items = owner.ModuleIds.ToList();
      // Only the first matching ID is removed.
      items.Remove(Model.Subject.ID);
      owner.ModuleIds = items.ToArray();
    }
  }
}
