// Stand-in for the maker's core library: what a client of the server may do with an object.
using System;
using System.ComponentModel;

namespace Briretec.Mos.Core.Permissions
{
    /// <summary>
    /// Permissions of a role's clients (OPC UA, REST, scripts) on objects of the configuration. A
    /// member's [Category] lists the <see cref="MonClientAccessCategory"/> names it is offered for;
    /// one without [Category] is offered everywhere.
    /// </summary>
    [Flags]
    public enum MonClientAccessPermissions : long
    {
        None = 0,

        /// <summary>The object is visible to the client (browse, list).</summary>
        Browse = 1,

        /// <summary>Current values may be read.</summary>
        [Category("Devices, Tags, TimeSeries, Stores, TagGroupActions, TimeSeriesGroupActions")]
        Read = 2,

        /// <summary>Values may be written.</summary>
        [Category("Devices, Tags, TagGroupActions")]
        Write = 4,

        /// <summary>Stored history may be read.</summary>
        [Category("Tags, TimeSeries, Stores, TagGroupActions, TimeSeriesGroupActions")]
        ReadHistory = 8,

        /// <summary>The script may be run on request.</summary>
        [Category("Scripts, ExpressionGroupActions")]
        Execute = 16,

        /// <summary>The user may change its own password.</summary>
        [Category("Security")]
        ChangePassword = 32
    }
}
