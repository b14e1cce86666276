// Stand-in for the maker's core library: what clients may do with a tag's value.
using System;

namespace Briretec.Mos.Core.Tags
{
    /// <summary>
    /// Access of clients (OPC UA, scripts) to a tag's value.
    /// </summary>
    [Flags]
    public enum MonTagAccessRights
    {
        None = 0,
        Read = 1,
        Write = 2,
        ReadWrite = Read | Write
    }
}
