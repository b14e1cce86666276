/*
 * Base view model that wraps one model and supplies INotifyDataErrorInfo support. Initialize may
 * run only once. It stores the model, listens to its PropertyChanged when available and requires
 * Bound for IMonBoundViewModelBase types. It then calls InitializeCore, marks itself initialized,
 * calls AfterInitialize and raises Initialized, in that order. Dispose removes the model listener,
 * and validation messages live in a dictionary keyed by property name.
 */
using ReactiveUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonViewModelBase<TModel> : ReactiveObject, IMonKnownViewModel<TModel>, INotifyDataErrorInfo
   {
      #region Consts

      public const int SHORT_IDLE_TIME = 200;
      public const int MIDDLE_IDLE_TIME = 2000;
      public const int LONG_IDLE_TIME = 5000;
      public const int COLLECTION_RESET_THRESHOLD = 20;

      public static readonly TimeSpan DefaultDueTime = TimeSpan.FromMilliseconds(300d);

      #endregion

      private TModel _model;

      private readonly Dictionary<string, List<string>> _errors =
         new Dictionary<string, List<string>>();

      public event EventHandler<EventArgs> Initialized;

      #region Methods

      public virtual void Dispose()
      {
         // Overrides that skip this base call leave the handler attached to the model.
         if (_model is INotifyPropertyChanged notifiable)
            notifiable.PropertyChanged -= ModelPropertyChanged;
      }

      protected virtual void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
      }

      protected virtual void InitializeCore(TModel model)
      {
      }

      protected virtual void AfterInitialize(TModel model)
      {
      }

      public void Initialize(TModel model)
      {
         if (IsInitialized)
            throw new InvalidOperationException("ViewModel already initialized");

         if (model == null)
            throw new ArgumentNullException(nameof(model));

         // The field is set directly, so no change notification for Model is raised.
         _model = model;
         if (_model is INotifyPropertyChanged notifiable)
            notifiable.PropertyChanged += ModelPropertyChanged;

         if (this is IMonBoundViewModelBase b)
         {
            if (b.Bound == null)
               throw new InvalidOperationException("Bound is unspecified");
         }

         // IsInitialized is still false inside InitializeCore; if that call throws, the model
         // stays stored and subscribed but the view model counts as uninitialized, so a later
         // Initialize is not blocked.
         InitializeCore(model);
         IsInitialized = true;
         AfterInitialize(model);
         Initialized?.Invoke(this, EventArgs.Empty);
      }

      public void InitializeUnknown(object model)
      {
         // A model of another type throws InvalidCastException.
         Initialize((TModel) model);
      }

      #endregion

      #region Accessors

      public bool IsInitialized { get; private set; }

      public object UnknownModel => _model;

      public TModel Model
      {
         get { return _model; }
         private set { this.RaiseAndSetIfChanged(ref _model, value); }
      }

      #region Errors

      protected void AddError(string propertyName, string error, bool isWarning)
      {
         if (!_errors.ContainsKey(propertyName))
            _errors[propertyName] = new List<string>();

         // Duplicate messages are ignored, but the change events still fire. Errors go to the
         // front and warnings to the back, so adding warning W and then error E gives E, W.
         if (!_errors[propertyName].Contains(error))
         {
            if (isWarning)
            {
               _errors[propertyName].Add(error);
            }
            else
            {
               _errors[propertyName].Insert(0, error);
            }
         }

         this.RaisePropertyChanged(nameof(HasErrors));
         ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
      }

      protected void RemoveError(string propertyName)
      {
         if (_errors.ContainsKey(propertyName))
         {
            // All messages for the property are dropped together.
            _errors[propertyName].Clear();
            if (_errors[propertyName].Count == 0)
               _errors.Remove(propertyName);
         }

         this.RaisePropertyChanged(nameof(HasErrors));
         ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
      }

      protected void ClearErrors()
      {
         var props = _errors.Select(x => x.Key).ToList();
         _errors?.Clear();
         // Raises PropertyChanged for each property that had errors and for HasErrors, but not
         // ErrorsChanged.
         foreach (var prop in props)
            this.RaisePropertyChanged(prop);
         this.RaisePropertyChanged(nameof(HasErrors));
      }

      public IEnumerable
         GetErrors(string propertyName)
      {
         // Unknown property names give null, and the returned list is the live stored one. A null
         // name throws from the dictionary.
         return _errors.TryGetValue(propertyName,
            out var errors) ? errors : null;
      }

      /// <summary>
      /// True once any property has an entry; RemoveError deletes emptied entries, so this falls
      /// back to false.
      /// </summary>
      public bool HasErrors => _errors.Any();

      public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

      #endregion

      #endregion
   }
}
