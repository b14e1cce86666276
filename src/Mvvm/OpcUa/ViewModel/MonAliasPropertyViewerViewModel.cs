using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    /// <summary>
    /// Property viewer of the selected alias; the standard editors are enough for its ID, Name and
    /// Target.
    /// </summary>
    public class MonAliasPropertyViewerViewModel : MonPropertyViewerViewModel
    {
        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // One block of an auto label column and a star editor column.
            page.CreatedBlocksMarkup(1, GridLength.Auto, GridLength.Star, 3);
        }
    }
}
