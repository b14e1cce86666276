/*
 * Abstract base for row view models whose model owns a value converter, has a text id and takes
 * part in local client access. It adds only this constraint and the interface.
 */
using Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Attributes;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel
{
	public abstract class
		MonValueConverterOwnerCollectionItemViewModel<TModel>
			: MonPermissionOwnerCollectionItemViewModel<TModel>,
				IMonValueConverterOwnerCollectionItemViewModel<TModel>
			where TModel
			: IMonValueConverterOwner, IMonTextIdObject, IMonLocalClientAccessObject
	{
		protected MonValueConverterOwnerCollectionItemViewModel()
		{
		}
	}
}
