// Stand-in for the OPC UA SDK: the endpoints discovery returns.
using System.Collections.Generic;

namespace Opc.Ua
{
    /// <summary>The endpoints a server offers.</summary>
    public class EndpointDescriptionCollection : List<EndpointDescription>
    {
    }
}
