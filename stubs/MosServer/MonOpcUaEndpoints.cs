// Stand-in for the maker's data server: its OPC UA server, offered to the stand-in OPC UA client as JSON over HTTPS.
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;
using Newtonsoft.Json.Linq;
using Opc.Ua;
using StatusCodes = Opc.Ua.StatusCodes;

namespace MosServer
{
    /// <summary>
    /// Serves the server's tags as an OPC UA address space under /opcua (reached from opc.tcp://host:port):
    /// Objects holds the folder Tags (the tags manager), in it one folder per tag group and one Variable per tag
    /// (node id ns=2;s=Tags.Group.Tag, the ids of the object model's paths joined by dots);
    /// Types and Views are empty. Routes: GET endpoints, POST session, browse, read, close. A failed call
    /// answers 400 with { statusCode, message } (an OPC UA status code).
    /// </summary>
    public static class MonOpcUaEndpoints
    {
        public const ushort TAGS_NAMESPACE = 2;

        /// <summary>The endpoints offered: security policy URI and message security mode.</summary>
        private static readonly (string PolicyUri, MessageSecurityMode Mode)[] Endpoints =
        {
            (SecurityPolicies.None, MessageSecurityMode.None),
            (SecurityPolicies.Basic256Sha256, MessageSecurityMode.Sign),
            (SecurityPolicies.Basic256Sha256, MessageSecurityMode.SignAndEncrypt)
        };

        /// <summary>OPC UA data type ids of the tag data type names (an array type "X[]" is X with value rank one dimension).</summary>
        private static readonly Dictionary<string, NodeId> DataTypes = new(StringComparer.OrdinalIgnoreCase)
        {
            ["BOOL"] = DataTypeIds.Boolean, ["BYTE"] = DataTypeIds.Byte, ["WORD"] = DataTypeIds.UInt16, ["DWORD"] = DataTypeIds.UInt32,
            ["QWORD"] = DataTypeIds.UInt64, ["INT"] = DataTypeIds.Int16, ["DINT"] = DataTypeIds.Int32, ["LONG"] = DataTypeIds.Int64,
            ["FLOAT"] = DataTypeIds.Float, ["DOUBLE"] = DataTypeIds.Double, ["DATETIME"] = DataTypeIds.DateTime, ["STRING"] = DataTypeIds.String
        };

        /// <summary>BaseDataType: the data type of a tag whose type is not known.</summary>
        private static readonly NodeId BaseDataType = new NodeId(24);

        /// <param name="getConfiguration">The current configuration; tags are read from its "Tags" section (objects marked "$kind": "tag").</param>
        /// <param name="serverCertificate">Announced with every endpoint.</param>
        /// <param name="checkUser">True when user name and password may log in; sessions without a user are anonymous.</param>
        public static void MapMonOpcUa(this WebApplication app, Func<JObject> getConfiguration, X509Certificate2 serverCertificate, Func<string, string, bool> checkUser)
        {
            var sessions = new ConcurrentDictionary<string, (TimeSpan Timeout, DateTime LastUsed)>();

            // Resolves a session of the request; null when it is unknown or timed out.
            string UseSession(JsonNode body)
            {
                var id = (string)body?["sessionId"];

                if (id == null || !sessions.TryGetValue(id, out var session))
                {
                    return null;
                }

                if (DateTime.UtcNow - session.LastUsed > session.Timeout)
                {
                    sessions.TryRemove(id, out _);
                    return null;
                }

                sessions[id] = (session.Timeout, DateTime.UtcNow);
                return id;
            }

            app.MapGet("/opcua/endpoints", (HttpContext context) =>
            {
                var url = $"opc.tcp://{context.Request.Host}";
                var certificate = Convert.ToBase64String(serverCertificate.RawData);
                return Results.Json(Endpoints.Select(x => new { endpointUrl = url, securityPolicyUri = x.PolicyUri, securityMode = (int)x.Mode, serverCertificate = certificate }));
            });

            app.MapPost("/opcua/session", async (HttpContext context) =>
            {
                var body = await JsonNode.ParseAsync(context.Request.Body);
                var policyUri = (string)body?["securityPolicyUri"];
                var mode = (MessageSecurityMode)((int?)body?["securityMode"] ?? 0);
                var userName = (string)body?["userName"];

                if (!Endpoints.Contains((policyUri, mode)))
                {
                    return Fault(StatusCodes.BadSecurityPolicyRejected, $"No endpoint with security policy {policyUri} and mode {mode}.");
                }

                if (userName != null && !checkUser(userName, (string)body["password"]))
                {
                    return Fault(StatusCodes.BadIdentityTokenRejected, "Unknown user name, wrong password or disabled user.");
                }

                var id = Guid.NewGuid().ToString("N");
                sessions[id] = (TimeSpan.FromMilliseconds((double?)body?["sessionTimeout"] ?? 60000), DateTime.UtcNow);
                return Results.Json(new { sessionId = id });
            });

            app.MapPost("/opcua/close", async (HttpContext context) =>
            {
                var body = await JsonNode.ParseAsync(context.Request.Body);
                sessions.TryRemove((string)body?["sessionId"] ?? "", out _);
                return Results.Json(new { });
            });

            app.MapPost("/opcua/browse", async (HttpContext context) =>
            {
                var body = await JsonNode.ParseAsync(context.Request.Body);

                if (UseSession(body) == null)
                {
                    return Fault(StatusCodes.BadSessionIdInvalid, "The session is unknown or timed out.");
                }

                if ((int?)body["browseDirection"] is int direction && direction != (int)BrowseDirection.Forward)
                {
                    return Fault(StatusCodes.BadBrowseDirectionInvalid, "Only forward references can be browsed.");
                }

                var (children, _) = BuildAddressSpace(getConfiguration());

                if (!children.TryGetValue(Normalize((string)body["nodeId"]), out var references))
                {
                    return Fault(StatusCodes.BadNodeIdUnknown, $"Unknown node {(string)body["nodeId"]}.");
                }

                return Results.Json(references.Select(x => new { nodeId = x.Id, browseName = x.Name, displayName = x.Name, nodeClass = (int)x.NodeClass }));
            });

            app.MapPost("/opcua/read", async (HttpContext context) =>
            {
                var body = await JsonNode.ParseAsync(context.Request.Body);

                if (UseSession(body) == null)
                {
                    return Fault(StatusCodes.BadSessionIdInvalid, "The session is unknown or timed out.");
                }

                var (children, variables) = BuildAddressSpace(getConfiguration());
                var results = new JsonArray();

                foreach (var item in body["nodesToRead"]?.AsArray() ?? new JsonArray())
                {
                    var nodeId = Normalize((string)item?["nodeId"]);
                    var attributeId = (uint?)item?["attributeId"] ?? 0;

                    if (!variables.TryGetValue(nodeId, out var tag))
                    {
                        results.Add(new JsonObject { ["statusCode"] = children.ContainsKey(nodeId) ? StatusCodes.BadAttributeIdInvalid : StatusCodes.BadNodeIdUnknown });
                        continue;
                    }

                    var typeName = (string)tag["DataType"] ?? "";
                    var isArray = typeName.EndsWith("[]", StringComparison.Ordinal);
                    var known = DataTypes.TryGetValue(isArray ? typeName[..^2] : typeName, out var dataType);

                    JsonNode value = attributeId switch
                    {
                        Attributes.DataType => (known ? dataType : BaseDataType).ToString(),
                        Attributes.ValueRank => !known ? ValueRanks.Any : isArray ? ValueRanks.OneDimension : ValueRanks.Scalar,
                        Attributes.AccessLevel => GetAccessLevel(tag),
                        _ => null
                    };

                    results.Add(value == null
                        ? new JsonObject { ["statusCode"] = StatusCodes.BadAttributeIdInvalid }
                        : new JsonObject { ["statusCode"] = StatusCodes.Good, ["value"] = value });
                }

                return Results.Json(results);
            });
        }

        private static IResult Fault(uint statusCode, string message)
        {
            return Results.Json(new { statusCode, message }, statusCode: 400);
        }

        /// <summary>The node id in its canonical text form; the text itself when it does not parse (it then matches no node).</summary>
        private static string Normalize(string nodeId)
        {
            try
            {
                return NodeId.Parse(nodeId ?? "").ToString();
            }
            catch (FormatException)
            {
                return nodeId ?? "";
            }
        }

        /// <summary>
        /// The address space of the configuration: the references of each node (by node id text) and the tag
        /// object of each Variable.
        /// </summary>
        private static (Dictionary<string, List<(string Id, string Name, NodeClass NodeClass)>> Children, Dictionary<string, JObject> Variables) BuildAddressSpace(JObject configuration)
        {
            var children = new Dictionary<string, List<(string Id, string Name, NodeClass NodeClass)>>
            {
                [ObjectIds.RootFolder.ToString()] = new()
                {
                    (ObjectIds.ObjectsFolder.ToString(), "Objects", NodeClass.Object),
                    (ObjectIds.TypesFolder.ToString(), "Types", NodeClass.Object),
                    (ObjectIds.ViewsFolder.ToString(), "Views", NodeClass.Object)
                },
                [ObjectIds.ObjectsFolder.ToString()] = new(),
                [ObjectIds.TypesFolder.ToString()] = new(),
                [ObjectIds.ViewsFolder.ToString()] = new()
            };
            var variables = new Dictionary<string, JObject>();

            AddTags(configuration?["Tags"], ObjectIds.ObjectsFolder.ToString(), "", children, variables);

            return (children, variables);
        }

        /// <summary>
        /// Walks the tags section: an object marked "$kind": "tag" is a Variable; another object with a name
        /// (the manager or a group) is a folder whose content is walked under it; objects without a name
        /// (collections) are walked through. <paramref name="path"/> is the node id text of the parent folder and a dot, or empty. Other marked objects are left out.
        /// </summary>
        private static void AddTags(JToken token, string parentId, string path, Dictionary<string, List<(string Id, string Name, NodeClass NodeClass)>> children, Dictionary<string, JObject> variables)
        {
            switch (token)
            {
                case JArray array:
                    foreach (var item in array)
                    {
                        AddTags(item, parentId, path, children, variables);
                    }
                    break;

                case JObject node:
                    var kind = (string)node["$kind"];
                    var name = GetName(node);

                    if (kind == "tag" && name != null)
                    {
                        var id = new NodeId(path + name, TAGS_NAMESPACE).ToString();

                        if (children.TryAdd(id, new()))
                        {
                            children[parentId].Add((id, name, NodeClass.Variable));
                            variables[id] = node;
                        }
                    }
                    else if (kind == null)
                    {
                        var folderId = parentId;
                        var folderPath = path;

                        if (name != null)
                        {
                            folderId = new NodeId(path + name, TAGS_NAMESPACE).ToString();
                            folderPath = path + name + ".";

                            if (!children.TryAdd(folderId, new()))
                            {
                                break;
                            }

                            children[parentId].Add((folderId, name, NodeClass.Object));
                        }

                        foreach (var property in node.Properties())
                        {
                            AddTags(property.Value, folderId, folderPath, children, variables);
                        }
                    }
                    break;
            }
        }

        /// <summary>The object's "ID" (a string or { "Text": ... }) or else its "Name"; null when it has neither.</summary>
        private static string GetName(JObject node)
        {
            var id = node["ID"] ?? node["Id"];
            return id is JObject text ? (string)text["Text"] : id is JValue { Type: JTokenType.String } ? (string)id : node["Name"] is JValue { Type: JTokenType.String } name ? (string)name : null;
        }

        /// <summary>OPC UA access level of a tag (CurrentRead = 1, CurrentWrite = 2) from its access rights property; read and write when it has none.</summary>
        private static int GetAccessLevel(JObject tag)
        {
            var access = tag.Properties().FirstOrDefault(x => x.Name.Contains("Access", StringComparison.OrdinalIgnoreCase))?.Value;

            return access?.Type switch
            {
                JTokenType.Integer => (int)access & 3,
                JTokenType.String => (((string)access).Contains("Read") ? 1 : 0) | (((string)access).Contains("Write") ? 2 : 0),
                _ => 3
            };
        }
    }
}
