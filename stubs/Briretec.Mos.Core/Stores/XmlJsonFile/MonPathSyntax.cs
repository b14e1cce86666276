// Stand-in for the maker's store library: paths into XML and JSON documents.
using System;
using System.Xml.XPath;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Briretec.Mos.Stores.XmlJsonFile
{
    /// <summary>
    /// Checks the syntax of the JSONPath and XPath expressions of path addresses.
    /// </summary>
    public static class MonPathSyntax
    {
        /// <summary>The error of a JSONPath expression, or null when it is valid.</summary>
        public static string GetJsonPathError(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return "The JSONPath cannot be blank.";
            try
            {
                new JObject().SelectToken(path);
                return null;
            }
            catch (JsonException e)
            {
                return $"\"{path}\" is not a valid JSONPath: {e.Message}";
            }
        }

        /// <summary>The error of an XPath expression, or null when it is valid.</summary>
        public static string GetXPathError(string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return "The XPath cannot be blank.";
            try
            {
                XPathExpression.Compile(path);
                return null;
            }
            catch (XPathException e)
            {
                return $"\"{path}\" is not a valid XPath: {e.Message}";
            }
            catch (ArgumentException e)
            {
                return $"\"{path}\" is not a valid XPath: {e.Message}";
            }
        }
    }
}
