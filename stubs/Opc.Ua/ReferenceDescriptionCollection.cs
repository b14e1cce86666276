// Stand-in for the OPC UA SDK: the references a browse returns.
using System.Collections.Generic;

namespace Opc.Ua
{
    /// <summary>The references a browse returns, in server order.</summary>
    public class ReferenceDescriptionCollection : List<ReferenceDescription>
    {
    }
}
