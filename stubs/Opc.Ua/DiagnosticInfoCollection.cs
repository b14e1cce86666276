// Stand-in for the OPC UA SDK: per-item diagnostics of a service call.
using System.Collections.Generic;

namespace Opc.Ua
{
    /// <summary>Diagnostic texts of a service call, one per item; the stand-in server sends none, so it stays empty.</summary>
    public class DiagnosticInfoCollection : List<string>
    {
    }
}
