/*
 * An item view model for one log entry that, on initialization, also sets its Icon from the
 * entry's message type through GetIcon.
 */
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.General.Model;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.License.Models;
using Briretec.Mos.License.Utils;
using Avalonia.Controls;
using Avalonia.Interactivity;
using ReactiveUI;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.General.ViewModel
{
    public class MonEventLogItemViewModel : MonCollectionItem<MonLogItemModel>
    {
        protected override void InitializeCore(MonLogItemModel model)
        {
            base.InitializeCore(model);
                   
            Icon = GetIcon(model.MessageType);
        }

        /// <summary>
        /// Maps an event type to a status icon. Information and Warning each get their own icon,
        /// while Error and Fatal share the alert icon. Because it is static, it needs no item
        /// instance.
        /// </summary>
        public static object GetIcon(MonLogEventType type)
        {
            switch(type)
            {
                case MonLogEventType.Information:
                    return MonAdminConstants.IconStatusInformation16;
                case MonLogEventType.Warning:
                    return MonAdminConstants.IconStatusWarning16;
                case MonLogEventType.Error:
                case MonLogEventType.Fatal:
                    return MonAdminConstants.IconStatusAlert16;
            }

            // Any other enum value falls through the switch and yields no icon.
            return null;
        }
    }
}
