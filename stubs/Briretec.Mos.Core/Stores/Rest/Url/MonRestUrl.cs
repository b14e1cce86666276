// Stand-in for the maker's store library: URLs of REST connectors.
using System;

namespace Briretec.Mos.Stores.Rest.Url
{
    /// <summary>
    /// Checks the URL parts of REST channels (base URL) and requesters (resource path).
    /// </summary>
    public static class MonRestUrl
    {
        /// <summary>The error of a base URL (absolute http or https URL), or null when it is valid.</summary>
        public static string GetBaseUrlError(string url) =>
            Uri.TryCreate(url, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                ? null
                : $"\"{url}\" is not an http(s) URL.";

        /// <summary>The error of a resource path (relative to the base URL, query parameters apart), or null when it is valid.</summary>
        public static string GetResourceError(string resource)
        {
            if (string.IsNullOrEmpty(resource)) return null;
            if (resource.Contains('?') || resource.Contains('#'))
                return "Give query parameters in the parameter list, not in the resource path.";
            return Uri.TryCreate(resource, UriKind.Relative, out _) ? null : $"\"{resource}\" is not a relative path.";
        }
    }
}
