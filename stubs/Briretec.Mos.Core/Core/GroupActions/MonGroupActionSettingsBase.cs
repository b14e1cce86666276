// Stand-in for the maker's core library: settings of group actions.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Base of the settings of a group action: the changes the user chose in the group action
    /// dialog, applied to every object of a group. Each value has a Modify... flag; only flagged
    /// values are applied. The dialog hands a JSON copy of the settings to the group.
    /// </summary>
    public abstract class MonGroupActionSettingsBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True when at least one change is chosen.
        /// </summary>
        public abstract bool CanPerform();

        /// <summary>
        /// Sets a backing field and raises PropertyChanged when the value differs.
        /// </summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
