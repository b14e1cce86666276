// Stand-in for the OPC UA SDK: the results of one read.
using System.Collections.Generic;

namespace Opc.Ua
{
    /// <summary>The results of one read, one per requested attribute, in request order.</summary>
    public class DataValueCollection : List<DataValue>
    {
    }
}
