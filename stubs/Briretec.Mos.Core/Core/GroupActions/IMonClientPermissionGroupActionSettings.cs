// Stand-in for the maker's core library: settings of group actions.
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Core.GroupActions
{
    /// <summary>
    /// Group action settings that set the local client permissions (per role) of the objects.
    /// </summary>
    public interface IMonClientPermissionGroupActionSettings
    {
        /// <summary>
        /// The permissions to give, one entry per role; null when there are none.
        /// </summary>
        MonLocalClientAccessInfoPrototype[] ClientPermissions { get; set; }
    }
}
