// Stand-in for the OPC UA SDK: an endpoint chosen for a session.
using System;

namespace Opc.Ua
{
    /// <summary>An endpoint description together with the transport settings to reach it.</summary>
    public class ConfiguredEndpoint
    {
        /// <param name="collection">Owning endpoint list; the stand-in keeps none (pass null).</param>
        /// <param name="description">The endpoint found by discovery.</param>
        /// <param name="configuration">Transport settings; defaults when null.</param>
        public ConfiguredEndpoint(object collection, EndpointDescription description, EndpointConfiguration configuration)
        {
            Description = description ?? throw new ArgumentNullException(nameof(description));
            Configuration = configuration ?? EndpointConfiguration.Create();
        }

        public EndpointDescription Description { get; }

        public EndpointConfiguration Configuration { get; }

        public Uri EndpointUrl => new Uri(Description.EndpointUrl);
    }
}
