/*
 * Keeps an item's display text in step with its model's alphanumeric id. DisplayTextChanged seeds
 * it with one change that has no old value. Each later ID change on the model raises a change from
 * the item's current Id to the model's new AlphanumericId.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    public abstract class MonContextCollectionItem<TModel> : MonAlphanumericCollectionItem<TModel> where TModel : IMonTextIdObject, IMonProvideObjectMetaInfo
    {
        protected override void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelPropertyChanged(sender, e);

            // Only an ID change moves the display text; every other property change is left to the
            // base handler alone.
            if (e.PropertyName == nameof(Model.ID))
            {
                OnDisplayTextChanged(new MonValueChanging<MonAlphanumericExpression>(this.Id, Model.AlphanumericId));
            }
        }

        protected override IObservable<MonValueChanging<MonAlphanumericExpression>> DisplayTextChanged(TModel model)
        {
            return Observable.Return(new MonValueChanging<MonAlphanumericExpression>(null, model.AlphanumericId));
        }
    }


}
