using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Core.ObjectModel.Collections;

namespace Briretec.Mos.Administrator.Mvvm.Collection.ViewModel
{
    /// <summary>
    /// Row of an editable list: selection, dimming while cut and search state.
    /// </summary>
    public interface IMonCollectionItemViewModelBase : IMonViewModelBase, IMonIndexInfoProvider
    {
        double Opacity { get; set; }

        bool? IsHiddenInSearchResult { get; set; }

        bool IsSelected { get; set; }

        object Icon { get; }

        string IconText { get; }
    }
}
