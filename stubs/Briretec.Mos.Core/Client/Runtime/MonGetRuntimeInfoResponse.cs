// Stand-in for the maker's client library: the server's answer to a runtime information request.
using System;
using Briretec.Mos.Core.ServerManagement.Runtime;

namespace Briretec.Mos.Client.Runtime
{
    /// <summary>
    /// Runtime information of the requested server objects.
    /// </summary>
    public class MonGetRuntimeInfoResponse
    {
        public MonRuntimeInfo[] RuntimeInfos { get; set; } = Array.Empty<MonRuntimeInfo>();
    }
}
