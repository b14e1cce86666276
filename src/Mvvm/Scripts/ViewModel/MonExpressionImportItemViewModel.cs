/*
 * Links a module to an expression. Adding includes the module in the expression. Removing finds
 * the matching item by a stamp id built from the module and excludes it. Nothing happens when the
 * expression has no collection or no matching item exists.
 */
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel {
    public class MonExpressionImportItemViewModel : MonReferenceListItemViewModel<MonModule, MonExpression, MonLinkedModule> {
        protected override void AddReferenceTo(MonExpression owner) {
            owner.Include(new[] { Model.Subject });
        }

        protected override void RemoveReferenceFrom(MonExpression owner) {
            var item = owner.Collection?.GetItemById(MonStampId.CreateFrom(Model.Subject));
            if (item != null) {
                owner.Exclude(new[] { item });
            }
        }
    }
}
