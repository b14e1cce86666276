// Stand-in for the maker's core library: client access given to one role.
using System.ComponentModel;
using Briretec.Mos.Core.Permissions;

namespace Briretec.Mos.Core.Security
{
    /// <summary>
    /// Client access permissions given to one role, on an object (<see cref="MonLocalClientAccessInfo"/>)
    /// or in a group action (<see cref="MonLocalClientAccessInfoPrototype"/>). Raises PropertyChanged.
    /// </summary>
    public interface IMonCommonLocalClientAccessInfo : INotifyPropertyChanged
    {
        MonClientAccessPermissions Permissions { get; set; }
    }
}
