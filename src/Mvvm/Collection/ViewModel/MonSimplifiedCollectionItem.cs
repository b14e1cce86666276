/*
 * Adds nothing to MonAlphanumericCollectionItem. It gives simplified items their own base type,
 * with no constraint on the model.
 */
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public abstract class MonSimplifiedCollectionItem<TModel> : MonAlphanumericCollectionItem<TModel>
    {
    }
}
