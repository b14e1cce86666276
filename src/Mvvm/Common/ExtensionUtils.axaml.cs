using System;
using System.Linq;
using Briretec.Mos.Administrator.Mvvm.Trees.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Utils;
using Briretec.Common.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    // If you ever come across the need to seek for a view-model with type T going up a tree structure,
    // try and use the FindBound extension instead.
    // Example to find the associated tab view model for a view model up the tree structure:
    // var tab = viewModel.FindBound<MonWorkspaceTabViewModel>();
    public static class MonExtensionUtils
    {
        public static T FindBound<T>(this IMonBoundViewModelBase self)
        {
            // Walks up through Bound links and returns the first view model of type T, cast from
            // what the search finds.
            return (T) MonTreeUtils.FindParent<IMonViewModelBase>(self, x => (x as IMonBoundViewModelBase)?.Bound as IMonViewModelBase, x => x is T);
        }

        public static string ToTitle(this MonModuleType moduleType)
        {
            // Titles shown for each module; an unlisted module type throws, so new types must be
            // added here.
            return moduleType switch
            {
                MonModuleType.Users => "Users",
                MonModuleType.Roles => "Roles",
                MonModuleType.Devices => "Devices",
                MonModuleType.Tags => "Tags",
                MonModuleType.OpcUa => $"OPC UA",
                MonModuleType.ServerManager => "General",
                MonModuleType.Stores => "Data Stores",
                MonModuleType.TimeSeries => "Time Series",
                MonModuleType.Scripts => "Scripts",
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        /// <summary>
        /// Visits the subject and every descendant depth-first. Children are cast to T, so every
        /// item in the tree must be a T.
        /// </summary>
        public static void TraversalAction<T>(this T subject, Action<T> action) where T : IMonTreeItemViewModelBase
        {
            subject.DepthFirstAction(x => x.Items.Cast<T>().ToList(), new Action<T>(action.Invoke));
        }
    }
}
