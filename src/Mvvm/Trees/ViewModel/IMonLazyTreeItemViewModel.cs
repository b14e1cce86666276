using System.Threading.Tasks;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// Tree node that loads its children on first expand; a loader node stands in while loading.
    /// </summary>
    public interface IMonLazyTreeItemViewModel : IMonTreeItemViewModelBase
    {
        bool IsBusy { get; }

        bool IsLoader { get; }

        bool ShowIndicator { get; set; }

        void SetErrorState(string message);

        Task DoLazyLoading();
    }
}
