/*
 * Turns a model's display-text changes into an Id and a two-call sorting signal. InitializeCore
 * subscribes to the observable a subclass builds from the model. On each change, EvaluateSorting
 * listeners are notified once before and once after Id takes the new value, so a sorted owner can
 * find the item by its old key and then move it. Dispose ends that subscription after the base
 * cleanup.
 */
using System;
using System.Reactive;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.Utils;

using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
   // NB!!! Must be Dispose()-ed manually
   public abstract class MonAlphanumericCollectionItem<TModel> :
      MonCollectionItem<TModel>, IMonSortEvaluatorViewModel<MonAlphanumericExpression>
   {
      private IDisposable _subscriber;
      private MonAlphanumericExpression _id;

      public event EventHandler<MonEvaluateSortingEventArgs<MonAlphanumericExpression>> EvaluateSorting;

      public override void Dispose()
      {
         base.Dispose();
         _subscriber?.Dispose();
      }

      protected override void InitializeCore(TModel model)
      {
         base.InitializeCore(model);

         _subscriber = DisplayTextChanged(model).Subscribe(OnDisplayTextChanged);
      }

      protected void OnDisplayTextChanged(MonValueChanging<MonAlphanumericExpression> changing)
      {
         // Both calls share this one instance, which is built only if a listener is attached at
         // the first check.
         MonEvaluateSortingEventArgs<MonAlphanumericExpression> args = null;
         
         if (EvaluateSorting != null)
         {
            args = new MonEvaluateSortingEventArgs<MonAlphanumericExpression>(changing.OldValue, changing.NewValue);
            EvaluateSorting(this, args);
         }

         Id = changing.NewValue;

         EvaluateSorting?.Invoke(this, args);
      }

      protected abstract IObservable<MonValueChanging<MonAlphanumericExpression>> DisplayTextChanged(TModel model);

      public MonAlphanumericExpression Id
      {
         get { return _id; }
         private set
         {
            // Change notifications for Id and the derived DisplayText fire only when the !=
            // comparison reports a different value.
            if (_id != value)
            {
               _id = value;
               this.RaisePropertyChanged(nameof(Id));
               this.RaisePropertyChanged(nameof(DisplayText));
            }
         }
      }

      public string DisplayText => Id?.AsText;
   }
}
