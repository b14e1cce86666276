/*
 * Ties the users document view model to a context collection. The two factory overrides supply a
 * fresh row view model for each user and an adapter wrapping the security manager passed in.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Users.ViewModel;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.Users.ViewModel
{
	public class
		MonUserCollectionViewModel : MonUniversalContextCollectionViewModel<MonUsersDocumentViewModel,
			MonUserCollectionItemViewModel, MonSecurityManager, MonUser, MonUserCollectionAdapter>
	{
		public MonUserCollectionViewModel(MonUsersDocumentViewModel bound) : base(bound)
		{
		}

		protected override MonUserCollectionItemViewModel CreateItemViewModel()
		{
			return new MonUserCollectionItemViewModel();
		}
		
		protected override MonUserCollectionAdapter CreateAdapter(MonSecurityManager model)
		{
			return new MonUserCollectionAdapter(model);
		}
	}
}
