/*
 * Wraps one expression trigger for display and keeps DisplayText equal to the trigger's ID text.
 * It does this through a subscription made in InitializeCore and released in Dispose.
 */
using System;
using System.Reactive.Disposables;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel
{
	public class MonTriggerItemViewModel : MonContextCollectionItem<IMonExpressionTrigger>
	{
		#region Fields

		private string _displayText;
		private IDisposable _subscription;
		#endregion

		#region Disposable

		public override void Dispose()
		{
			base.Dispose();
			// The null-conditional covers disposal before InitializeCore has created the
			// subscription.
			_subscription?.Dispose();
		}

		#endregion

		#region Overrides
		protected override void InitializeCore(IMonExpressionTrigger model)
		{
			base.InitializeCore(model);

			// WhenAnyValue emits the current ID at once and then each change, so DisplayText is
			// filled right after initialization.
			_subscription = Model.WhenAnyValue(x => x.ID).Subscribe(OnNextId);
		}
		#endregion

		#region Callback handlers
		private void OnNextId(MonTextId newId)
		{
			DisplayText = newId.Text;
		}
		#endregion

		#region Public properties

		public string DisplayText
		{
			get => _displayText;
			private set => this.RaiseAndSetIfChanged(ref _displayText, value);
		}
		#endregion
	}
}
