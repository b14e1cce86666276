/*
 * Check-list row that can be built without arguments. It has no parent and stands for bit 0.
 */
namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel
{
    public class MonPropertyViewerDesignCheckListItemViewModel : MonPropertyViewerCheckListItemViewModel
    {
        public MonPropertyViewerDesignCheckListItemViewModel() : base(null, 0)
        {
            
        }
    }
}
