// Stand-in for the OPC UA SDK: the attributes one read asks for.
using System.Collections.Generic;

namespace Opc.Ua
{
    /// <summary>The attributes one read asks for; the answers come back in the same order.</summary>
    public class ReadValueIdCollection : List<ReadValueId>
    {
    }
}
