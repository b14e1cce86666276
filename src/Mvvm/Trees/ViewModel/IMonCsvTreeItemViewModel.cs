using System.Windows.Input;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
    /// <summary>
    /// Tree node that imports and exports its content as CSV.
    /// </summary>
    public interface IMonCsvTreeItemViewModel<out TBoundViewModel, out TModel> : IMonTreeItemViewModel<TBoundViewModel, TModel>
    {
        bool AllowCsvImport { get; }

        bool AllowCsvExport { get; }

        ICommand ImportCsvCommand { get; }

        ICommand ExportCsvCommand { get; }
    }

    /// <summary>
    /// Tree node that applies a group action to its content.
    /// </summary>
    public interface IMonGroupActionTreeItemViewModel<out TBoundViewModel, out TModel> : IMonTreeItemViewModel<TBoundViewModel, TModel>
    {
        bool AllowGroupAction { get; }

        ICommand GroupActionCommand { get; }
    }
}
