/*
 * Builds a combo box item with fixed sample display text and value through a parameterless
 * constructor.
 */
namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonDesignComboBoxItemViewModel : MonComboBoxItemViewModel
    {
        public MonDesignComboBoxItemViewModel() : base("displayText", "value")
        {
            
        }
    }
}
