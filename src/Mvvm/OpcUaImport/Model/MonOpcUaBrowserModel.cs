/*
 * Holds the settings for one OPC UA server connection, opens and closes a single client session,
 * and browses the server's address space into item handles for tree views and import lists.
 * Connect discovers the server's endpoints and picks the one that matches the chosen security
 * policy and mode. It then creates a session and writes the current settings to a JSON profile
 * file, which LoadProfiles reads back on a later run. GetChildItems browses one level under a
 * node, while ImportItems walks the selected tree items, optionally recursively, and turns
 * variables into import rows. Every use of _session happens inside one lock, and IsConnected drops
 * to false when Connect fails or when a browse or read reports a channel error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Avalonia.Threading;
using Briretec.Common.Infrastructure.Errors;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.Model;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Runtime.OpcUa;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Devices.Runtime.OpcUaClient;
using Newtonsoft.Json;
using Org.BouncyCastle.Security;
using Opc.Ua;
using Opc.Ua.Client;

namespace Briretec.Mos.Administrator.Mvvm.OpcUaImport.Model
{
    public class MonOpcUaBrowserModel : INotifyPropertyChanged
    {
        public const string DEFAULT_DEVICE_GROUP = "MyOpcUaGroup";
        public const string DEFAULT_DEVICE_NAME = "MyOpcUaClient";
        public const bool DEFAULT_IMPORT_UNSUPPORTED_DATA_TYPES = true;
        public const bool DEFAULT_BROWSE_VARIABLE_CHILD = true;
        /// <summary>
        /// Passed as the last argument of MonOpcUaClientUtils.GetConfiguration in Connect, next to
        /// the operation and session timeouts.
        /// </summary>
        public const int CHANNEL_RENEWAL_TIMEOUT = 3600000;
        public const int MAX_REFERENCES_TO_RETURN = 0;
        /// <summary>
        /// Combined with the admin data folder, the program data folder and "Admin" to give the
        /// same path in LoadProfiles and SaveProfiles.
        /// </summary>
        public const string OPC_UA_IMPORT_FILE_NAME = "opc_ua_import_profiles.json";

        /// <summary>
        /// Guards _session in Connect, Disconnect and FillOpcUaItems. FillOpcUaItems holds it only
        /// around each single Browse or Read call, not across a whole browse, so other callers can
        /// interleave between calls.
        /// </summary>
        private readonly object _sessionLocker = new object();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the name of the calling property, so each setter below raises
        /// the event for itself without passing a string.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Used both for endpoint discovery and for the client configuration in Connect, and is
        /// replaced by the saved value in LoadProfiles.
        /// </summary>
        private int _operationTimeout = 30000;
        /// <summary>
        /// Cast to uint for Browser.MaxReferencesReturned. 0 asks the server for no per-call limit,
        /// and ContinueUntilDone then gathers any continuation points.
        /// </summary>
        private int _maxReferencesReturned;
        private string _endpointUrl = MonOpcUaClientPrimaryDevice.DEFAULT_ENDPOINT_URL;
        private string _username = "admin";
        private string _password = "";
        private string _sslFile;
        private string _sslPassword;
        private string _deviceGroup = DEFAULT_DEVICE_GROUP;
        private string _deviceName = DEFAULT_DEVICE_NAME;
        private bool _isConnected;
        private bool _browseChildOfVariable = DEFAULT_BROWSE_VARIABLE_CHILD;
        private bool _importUnsupportedDataTypeAsString = DEFAULT_IMPORT_UNSUPPORTED_DATA_TYPES;
        private MonOpcUaClientSecurityPolicy _securityPolicy;
        private MonOpcUaClientSecurityPolicyMode _securityPolicyMode;
        private MonOpcUaClientAuthMode _authenticationMode;
        /// <summary>
        /// Null before the first Connect and after Disconnect; every read or replacement of it
        /// happens under _sessionLocker.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Passed into the client configuration in Connect. LoadProfiles sets it only when the
        /// saved certificate file exists and loads.
        /// </summary>
        private X509Certificate2 _clientSsl;

        public void Connect()
        {
            lock (_sessionLocker)
            {
                try
                {
                    // Disposes any earlier session first, so calling Connect again replaces the
                    // session instead of leaving the old one open.
                    _session?.Dispose();

                    var endpoints = MonOpcUaClientUtils.DiscoverEndpoints(EndpointUrl, OperationTimeout);

                    var securityPolicyUri = MonOpcUaClientUtils.GetSecurityPolicyUri(SecurityPolicy);
                    var securityPolicyMode = MonOpcUaClientUtils.ConvertSecurityPolicyMode(SecurityPolicyMode);

                    IUserIdentity userIdentity;

                    // Anonymous login passes a null identity to Session.Create. Any other mode
                    // throws here, which the catch below turns into IsConnected = false before
                    // rethrowing.
                    switch (AuthenticationMode)
                    {
                        case MonOpcUaClientAuthMode.Anonymous:
                            userIdentity = null;
                            break;

                        case MonOpcUaClientAuthMode.Username:
                            userIdentity = new UserIdentity(Username, Password);
                            break;

                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    // Both the policy URI and the mode must match. For example, a server that
                    // offers only None/None, asked for a signed and encrypted policy, yields null
                    // and the NotSupportedException below.
                    var availableEndpoint = endpoints.FirstOrDefault(x => x.SecurityPolicyUri == securityPolicyUri && x.SecurityMode == securityPolicyMode);

                    if (availableEndpoint == null)
                    {
                        throw new NotSupportedException(Resources.Error_MonOpcUaBrowserModel_SpecifiedSecurityPolicyNotSupported);
                    }

                    // 1200000 is used twice: in the client configuration and, cast to uint, as the
                    // requested session timeout in Session.Create.
                    var sessionTimeout = 1200000;

                    // A fresh MonTrustedSslValidator is used for each connection attempt, so an
                    // unknown server certificate can prompt the user during Session.Create.
                    var configuration = MonOpcUaClientUtils.GetConfiguration(OperationTimeout, sessionTimeout, ClientSsl, new MonTrustedSslValidator(), CHANNEL_RENEWAL_TIMEOUT);
                    var endpointConfiguration = EndpointConfiguration.Create(configuration);
                    var configuredEndpoint = new ConfiguredEndpoint(null, availableEndpoint, endpointConfiguration);

                    // Blocks on the asynchronous Session.Create while the lock is held. The false
                    // argument skips refreshing the endpoint before connecting, so the endpoint
                    // chosen above is used as is.
                    _session = Session.Create(configuration, configuredEndpoint, false, MonOpcUaClientUtils.OPC_UA_CLIENT_APPLICATION_NAME, (uint)sessionTimeout, userIdentity, null).GetAwaiter().GetResult();

                    // Runs only after the session exists, so the profile holds the last settings
                    // that connected. SaveProfiles swallows its own errors, so a failed write
                    // never fails Connect.
                    SaveProfiles();

                    IsConnected = true;
                }
                catch (Exception)
                {
                    // The flag is cleared for every failure, including discovery, identity and
                    // endpoint-selection errors, and the exception still reaches the caller.
                    IsConnected = false;

                    throw;
                }
            }
        }

        /// <summary>
        /// Close and Dispose each sit in their own try, so a failing Close still leads to Dispose.
        /// When no session exists, only the flag and field are reset.
        /// </summary>
        public void Disconnect()
        {
            lock (_sessionLocker)
            {
                try
                {
                    _session?.Close();
                }
                catch
                {
                    /* ignore */
                }

                try
                {
                    _session?.Dispose();
                }
                catch
                {
                    /* ignore */
                }

                IsConnected = false;

                _session = null;
            }
        }

        /// <summary>
        /// Appends the children of nodeId to items in browse order. Each child is followed at once
        /// by its own recursive children, so items ends up depth-first, parents before descendants.
        /// The path list is copied and extended per child and handed down to the recursive calls.
        /// </summary>
        private void FillOpcUaItems(NodeId nodeId, MonOpcUaItemHandle parent, List<MonOpcUaItemHandle> items, bool recursive, Action<MonBrowsingCallbackEventArgs> browseCallback, CancellationToken cancellationToken,
            List<ReferenceDescription> path)
        {
            try
            {
                ReferenceDescriptionCollection children;

                lock (_sessionLocker)
                {
                    // The browse follows forward hierarchical references, subtypes included, and
                    // keeps only objects, variables and views. ContinueUntilDone makes Browse
                    // return the full child list even when the server pages it.
                    var browser = new Browser(_session)
                    {
                        BrowseDirection = BrowseDirection.Forward,
                        ReferenceTypeId = ReferenceTypeIds.HierarchicalReferences,
                        IncludeSubtypes = true,
                        NodeClassMask = (int)NodeClass.Object | (int)NodeClass.Variable | (int)NodeClass.View,
                        ContinueUntilDone = true,
                        MaxReferencesReturned = (uint)MaxReferencesReturned
                    };

                    // Cancellation is checked once per browsed node, before its Browse call. The
                    // resulting OperationCanceledException is not a ServiceResultException, so the
                    // catch below only rethrows it.
                    cancellationToken.ThrowIfCancellationRequested();

                    children = browser.Browse(nodeId);
                }

                // The callback receives the raw children of each browsed level, recursive ones
                // included, outside the lock.
                browseCallback?.Invoke(new MonBrowsingCallbackEventArgs(children));

                var readValueIdCollection = new ReadValueIdCollection();

                var validItems = 0;

                // Each variable adds three requests in the fixed order AccessLevel, DataType,
                // ValueRank, and the indexing below depends on that order. With two variables
                // there are six requests: 0 to 2 for the first variable and 3 to 5 for the second.
                foreach (var reference in children)
                {
                    if (reference.NodeClass == NodeClass.Variable)
                    {
                        var readValueId1 = new ReadValueId
                        {
                            NodeId = (NodeId)reference.NodeId,
                            AttributeId = Attributes.AccessLevel
                        };

                        readValueIdCollection.Add(readValueId1);

                        var readValueId2 = new ReadValueId
                        {
                            NodeId = (NodeId)reference.NodeId,
                            AttributeId = Attributes.DataType
                        };

                        readValueIdCollection.Add(readValueId2);

                        var readValueId3 = new ReadValueId
                        {
                            NodeId = (NodeId)reference.NodeId,
                            AttributeId = Attributes.ValueRank
                        };

                        readValueIdCollection.Add(readValueId3);

                        validItems++;
                    }
                }

                DataValueCollection readResponse = null;

                // The Read is skipped when there are no variables, leaving readResponse null.
                // attributeCount then stays 0, so the loop below never touches it.
                lock (_sessionLocker)
                {
                    if (validItems > 0)
                    {
                        // Only attribute values are needed, so no timestamps are requested and the
                        // diagnostic infos are discarded.
                        _session.Read(null, 0, TimestampsToReturn.Neither, readValueIdCollection, out readResponse, out var _);
                    }
                }

                var attributeCount = 0;
                var variableIndex = 0;

                if (validItems > 0)
                {
                    // Each variable adds exactly three requests, so this is 3 whenever there is a
                    // variable. The variable at variableIndex v reads positions 3v, 3v+1 and 3v+2.
                    attributeCount = readValueIdCollection.Count / validItems;
                }

                foreach (var reference in children)
                {
                    // Each child gets its own copy of the path, so siblings never share or extend
                    // one another's list.
                    var currentPath = new List<ReferenceDescription>();

                    if (path != null)
                    {
                        currentPath.AddRange(path);
                    }

                    currentPath.Add(reference);
                    
                    byte accessRight = 0;
                    MonDataType dataType = null;

                    if (reference.NodeClass == NodeClass.Variable && attributeCount > 0)
                    {
                        // Only the AccessLevel status is checked. With either code the variable is
                        // left out entirely, neither added nor browsed further, but variableIndex
                        // still advances so the next variable lines up with its own three results.
                        if (readResponse[variableIndex * attributeCount].StatusCode == StatusCodes.BadAttributeIdInvalid || readResponse[variableIndex * attributeCount].StatusCode == StatusCodes.BadNotReadable)
                        {
                            variableIndex++;
                            continue;
                        }

                        var accessLevelValue = readResponse[variableIndex * attributeCount].Value;
                        // A null DataType falls back to the String type id and a null ValueRank to
                        // scalar. A variable with neither is therefore treated as a scalar string.
                        var dataTypeId = (NodeId)(readResponse[variableIndex * attributeCount + 1].Value ?? DataTypeIds.String);
                        var valueRank = (int?)readResponse[variableIndex * attributeCount + 2].Value ?? ValueRanks.Scalar;

                        // Unboxes the access level as a byte and keeps 0 when the value is null.
                        accessRight = (byte?)accessLevelValue ?? accessRight;

                        // Only known type and rank pairs get a MonDataType. Others stay null, and
                        // ImportItems then either maps them to String or drops them.
                        if (MonOpcUaUtils.IsKnownOpcUaDataType(dataTypeId, valueRank))
                        {
                            dataType = MonOpcUaUtils.GetDataTypeByOpcUa(dataTypeId, valueRank);
                        }

                        variableIndex++;
                    }

                    // Objects and views count as organizing. The display name falls back to the
                    // browse name when it is missing.
                    var item = new MonOpcUaItemHandle(parent)
                    {
                        DisplayText = reference.DisplayName?.Text ?? reference.BrowseName.Name,
                        BrowseName = reference.BrowseName.Name,
                        NodeId = reference.NodeId,
                        IsOrganizing = reference.NodeClass != NodeClass.Variable,
                        DataType = dataType,
                        AccessLevel = accessRight
                    };

                    items.Add(item);

                    // With recursive set, organizing children are always browsed further, but
                    // variables only when BrowseChildOfVariable is true. For example, an object
                    // holding a variable with sub-properties yields the object, the variable and
                    // its properties only when that flag is set.
                    if (recursive)
                    {
                        if (item.IsOrganizing)
                        {
                            FillOpcUaItems((NodeId)reference.NodeId, item, items, true, browseCallback, cancellationToken, currentPath);
                        }
                        else
                        {
                            if (BrowseChildOfVariable)
                            {
                                FillOpcUaItems((NodeId)reference.NodeId, item, items, true, browseCallback, cancellationToken, currentPath);
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // A channel error marks the model disconnected. Every exception is rethrown, so
                // with recursion each enclosing level repeats this check before the error leaves.
                if (exception is ServiceResultException serviceResultException && MonOpcUaClientUtils.IsChannelError(serviceResultException.StatusCode))
                {
                    IsConnected = false;
                }
                
                throw;
            }
        }

        /// <summary>
        /// A NodeId handle browses from that node with no parent, and an item handle browses under
        /// that item. The result is one level only, with no callback and no real cancellation.
        /// </summary>
        public IEnumerable<MonOpcUaItemHandle> GetChildItems(object parentHandle)
        {
            NodeId nodeId;
            MonOpcUaItemHandle parent;
            
            var test = parentHandle as NodeId;

            if (test != null)
            {
                nodeId = test;
                parent = null;
            }
            else
            {
                switch (parentHandle)
                {
                    case MonOpcUaItemHandle opcItem:
                        nodeId = (NodeId)opcItem.NodeId;
                        parent = opcItem;
                        break;

                    default:
                        throw new SomethingWentWrongException("Bad handle");
                }
            }

            var result = new List<MonOpcUaItemHandle>();
            FillOpcUaItems(nodeId, parent, result, false, null, MonAdminUtils.FakeCancellation, null);

            return result;
        }

        /// <summary>
        /// Each selected tree item is resolved to a node the same way as in GetChildItems, browsed,
        /// and its variables become rows. Organizing nodes never become rows.
        /// </summary>
        public IEnumerable<MonOpcUaCsvImportItemModel> ImportItems(IEnumerable<IMonLazyTreeItemModelBase> imports, CancellationToken cancellationToken, bool recursive, bool skipChild, Action<MonBrowsingCallbackEventArgs> browseCallback)
        {
            var result = new List<MonOpcUaCsvImportItemModel>();

            foreach (var item in imports)
            {
                try
                {
                    MonOpcUaItemHandle parent;
                    NodeId nodeId;

                    var test = item.UnknownHandle as NodeId;

                    if (test != null)
                    {
                        nodeId = test;
                        parent = null;
                    }
                    else
                    {
                        switch (item.UnknownHandle)
                        {
                            case MonOpcUaItemHandle opcItem:
                                nodeId = (NodeId)opcItem.NodeId;
                                parent = opcItem;
                                break;

                            default:
                                throw new SomethingWentWrongException("Bad handle");
                        }
                    }

                    var childItems = new List<MonOpcUaItemHandle>();

                    // A selected variable is itself added first, because browsing it returns only
                    // its children.
                    if (parent != null && !parent.IsOrganizing)
                    {
                        childItems.Add(parent);
                    }

                    // With skipChild, selected variables yield just themselves, and selected
                    // objects yield nothing.
                    if (!skipChild)
                    {
                        FillOpcUaItems(nodeId, parent, childItems, recursive, browseCallback, cancellationToken, null);
                    }

                    foreach (var childItem in childItems)
                    {
                        // Only the out display text is used; it becomes the access-level column of
                        // the row.
                        MonOpcUaUtils.GetAccessLevelDisplayText(childItem.AccessLevel, out var accessLevel);

                        if (!childItem.IsOrganizing)
                        {
                            // Variables of unknown type become String rows when
                            // ImportUnsupportedDataTypeAsString is true and are dropped otherwise.
                            if (childItem.DataType != null || ImportUnsupportedDataTypeAsString)
                            {
                                var dataType = childItem.DataType ?? MonDataType.String;
                                
                                result.Add(new MonOpcUaCsvImportItemModel(childItem.NodeId, dataType, accessLevel, childItem));
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // Errors other than channel errors are swallowed per selected item, so the
                    // loop goes on with the next one. A channel error clears IsConnected and ends
                    // the whole import by rethrowing.
                    if (exception is ServiceResultException serviceResultException && MonOpcUaClientUtils.IsChannelError(serviceResultException.StatusCode))
                    {
                        IsConnected = false;
                        
                        throw;
                    }
                }
            }

            return result;
        }
        
        /// <summary>
        /// Starts from a default profile and replaces it with the first saved one when the file
        /// exists and parses. A missing file, unreadable JSON or an empty profile list all leave
        /// the defaults, which are then copied into the properties.
        /// </summary>
        public void LoadProfiles()
        {
            var profile = new MonOpcUaImportProfile();
            
            var jsonPath = Path.Combine(MonFileUtils.GetFolderPathEx(MonAdminUtils.GetAdminDataFolderByOs()), MonMosUtils.PROGRAM_DATA_FOLDER, "Admin", OPC_UA_IMPORT_FILE_NAME);

            try
            {
                if (File.Exists(jsonPath))
                {
                    var parsedJson = JsonConvert.DeserializeObject<MonOpcUaImportProfiles>(File.ReadAllText(jsonPath), MonJsonUtils.CreateDefaultSettings());
                    // Only the first entry is read, matching SaveProfiles, which always writes a
                    // single-entry array.
                    profile = parsedJson.Profiles[0];
                }
            }
            catch
            { /* ignore */ }

            EndpointUrl = profile.EndpointUrl;
            SecurityPolicy = profile.SecurityPolicy;
            SecurityPolicyMode = profile.SecurityMode;

            try
            {
                // The certificate is loaded with its private key marked exportable. If the file is
                // missing or fails to load, ClientSsl, SslFile and SslPassword keep their current
                // values.
                if (File.Exists(profile.SslFile))
                {
                    ClientSsl = new X509Certificate2(profile.SslFile, profile.SslPassword, X509KeyStorageFlags.Exportable);

                    SslFile = profile.SslFile;
                    SslPassword = profile.SslPassword;
                }
            }
            catch { /* ignore */ }

            AuthenticationMode = profile.AuthMode;
            Username = profile.Username;
            Password = profile.Password;

            OperationTimeout = profile.OperationTimeout;
            MaxReferencesReturned = profile.MaxReferencesToReturn;
            BrowseChildOfVariable = profile.BrowseChildItemsOfVariable;
            ImportUnsupportedDataTypeAsString = profile.ImportUnsupportedTypes;
        }

        /// <summary>
        /// Overwrites the file with one profile built from the current property values. DeviceGroup
        /// and DeviceName are not part of it.
        /// </summary>
        private void SaveProfiles()
        {
            try
            {
                var newProfile = new MonOpcUaImportProfile();

                newProfile.EndpointUrl = EndpointUrl;
                newProfile.SecurityPolicy = SecurityPolicy;
                newProfile.SecurityMode = SecurityPolicyMode;

                newProfile.SslFile = SslFile;
                newProfile.SslPassword = SslPassword;

                newProfile.AuthMode = AuthenticationMode;

                newProfile.Username = Username;
                newProfile.Password = Password;

                newProfile.OperationTimeout = OperationTimeout;
                newProfile.MaxReferencesToReturn = MaxReferencesReturned;
                newProfile.BrowseChildItemsOfVariable = BrowseChildOfVariable;
                newProfile.ImportUnsupportedTypes = ImportUnsupportedDataTypeAsString;

                var jsonPath = Path.Combine(MonFileUtils.GetFolderPathEx(MonAdminUtils.GetAdminDataFolderByOs()), MonMosUtils.PROGRAM_DATA_FOLDER, "Admin", OPC_UA_IMPORT_FILE_NAME);

                var newProfiles = new MonOpcUaImportProfiles();
                newProfiles.Profiles = new[] { newProfile };

                var json = JsonConvert.SerializeObject(newProfiles, MonJsonUtils.CreateDefaultSettings());
                // Creates the folder chain first, because File.WriteAllText does not create
                // missing directories.
                Directory.CreateDirectory(Path.GetDirectoryName(jsonPath));
                File.WriteAllText(jsonPath, json);
            }
            catch
            { /* ignore */ }
        }

        public X509Certificate2 ClientSsl
        {
            get => _clientSsl;
            set
            {
                // The static Equals also handles null on either side, so clearing an already-empty
                // certificate raises no event.
                if (Equals(value, _clientSsl))
                {
                    return;
                }

                _clientSsl = value;
                RaisePropertyChanged();
            }
        }

        public int OperationTimeout
        {
            get => _operationTimeout;
            set
            {
                if (value == _operationTimeout)
                {
                    return;
                }

                _operationTimeout = value;
                RaisePropertyChanged();
            }
        }

        public string EndpointUrl
        {
            get => _endpointUrl;
            set
            {
                if (value == _endpointUrl)
                {
                    return;
                }

                _endpointUrl = value;
                RaisePropertyChanged();
            }
        }

        public MonOpcUaClientSecurityPolicy SecurityPolicy
        {
            get => _securityPolicy;
            set
            {
                if (value == _securityPolicy)
                {
                    return;
                }

                _securityPolicy = value;
                RaisePropertyChanged();
            }
        }

        public MonOpcUaClientSecurityPolicyMode SecurityPolicyMode
        {
            get => _securityPolicyMode;
            set
            {
                if (value == _securityPolicyMode)
                {
                    return;
                }

                _securityPolicyMode = value;
                RaisePropertyChanged();
            }
        }

        public bool IsConnected
        {
            get => _isConnected;
            // Private setter, so only Connect, Disconnect and the channel-error checks in browsing
            // change the connection state.
            private set
            {
                if (value == _isConnected)
                {
                    return;
                }

                _isConnected = value;
                RaisePropertyChanged();
            }
        }

        public bool BrowseChildOfVariable
        {
            get => _browseChildOfVariable;
            set
            {
                if (value == _browseChildOfVariable)
                {
                    return;
                }

                _browseChildOfVariable = value;
                RaisePropertyChanged();
            }
        }

        public bool ImportUnsupportedDataTypeAsString
        {
            get => _importUnsupportedDataTypeAsString;
            set
            {
                if (value == _importUnsupportedDataTypeAsString)
                {
                    return;
                }

                _importUnsupportedDataTypeAsString = value;
                RaisePropertyChanged();
            }
        }

        public MonOpcUaClientAuthMode AuthenticationMode
        {
            get => _authenticationMode;
            set
            {
                if (value == _authenticationMode)
                {
                    return;
                }

                _authenticationMode = value;
                RaisePropertyChanged();
            }
        }

        public string Username
        {
            get => _username;
            set
            {
                if (value == _username)
                {
                    return;
                }

                _username = value;
                RaisePropertyChanged();
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (value == _password)
                {
                    return;
                }

                _password = value;
                RaisePropertyChanged();
            }
        }

        public string SslFile
        {
            get => _sslFile;
            set
            {
                if (value == _sslFile)
                {
                    return;
                }

                _sslFile = value;
                RaisePropertyChanged();
            }
        }

        public string SslPassword
        {
            get => _sslPassword;
            set
            {
                if (value == _sslPassword)
                {
                    return;
                }

                _sslPassword = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Cast to uint in FillOpcUaItems, so a negative value would wrap; for example, -1 becomes
        /// 4294967295.
        /// </summary>
        public int MaxReferencesReturned
        {
            get => _maxReferencesReturned;
            set
            {
                if (value == _maxReferencesReturned)
                {
                    return;
                }

                _maxReferencesReturned = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Held for binding only; neither LoadProfiles nor SaveProfiles reads or writes it.
        /// </summary>
        public string DeviceGroup
        {
            get => _deviceGroup;
            set
            {
                if (value == _deviceGroup)
                {
                    return;
                }

                _deviceGroup = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Like DeviceGroup, it is kept only in memory and never stored in the profile file.
        /// </summary>
        public string DeviceName
        {
            get => _deviceName;
            set
            {
                if (value == _deviceName)
                {
                    return;
                }

                _deviceName = value;
                RaisePropertyChanged();
            }
        }
        
        /// <summary>
        /// Accepts a server certificate found in the trusted certificates folder; any other is shown to the user
        /// with the question asked when connecting to a server, kept in that folder when trusted, else rejected.
        /// </summary>
        private class MonTrustedSslValidator : CertificateValidator
        {
            /// <summary>
            /// Only the first certificate of the chain is checked. Throwing here makes
            /// Session.Create fail, and Connect then reports the error with IsConnected false.
            /// </summary>
            public override void Validate(X509Certificate2Collection chain)
            {
                var certificate = chain[0];
                if (MonCertificateUtils.IsTrustedCertificate(MonAdminUtils.TrustedCertificatesFolderPath, certificate.Thumbprint))
                {
                    return;
                }

                var message = MonMessageBoxViewModel.Show(string.Format(Resources.Text_MonConnectionViewModel_CertValidationMessage, certificate.GetCertHashString()), MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.YesNo, MonMessageBoxImage.Exclamation);
                // The question is shown on the UI thread, and the thread that runs validation
                // blocks until the user answers. Any answer other than Yes rejects the
                // certificate.
                if (Dispatcher.UIThread.InvokeAsync(async () => await MonInteractions.ShowMessageBox.Handle(message)).GetAwaiter().GetResult() != MonMessageBoxResult.Yes)
                {
                    throw new ServiceResultException(StatusCodes.BadCertificateUntrusted, Resources.Error_MonConnectionViewModel_ServerCertWasRejected);
                }

                // Stores an accepted certificate as DER under its hash string in the trusted
                // folder, so later connections can find it without asking.
                MonCertificateUtils.SaveAsDer(Path.Combine(MonAdminUtils.TrustedCertificatesFolderPath, certificate.GetCertHashString() + ".der"), DotNetUtilities.FromX509Certificate(certificate));
            }
        }
    }
}
