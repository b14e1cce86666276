/*
 * Row view model for one MonLicenseInfoModel in the license list; it adds no members to its
 * generic MonCollectionItem base.
 */
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.License.Models;
using ReactiveUI;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.General.ViewModel
{
    public class MonLicenseCollectionItemViewModel : MonCollectionItem<MonLicenseInfoModel>
    {
    }
}
