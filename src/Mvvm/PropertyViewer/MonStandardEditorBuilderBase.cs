/*
 * Supplies the shared pieces that property-viewer editor builders use to turn object properties
 * into rows of controls. Static tables hold ready-made combo-box item lists: one list per enum
 * type in ItemsSource, sorted data-type lists, and timestamp option lists. All of them are built
 * once, when the class is first touched. Static factory methods assemble common rows such as
 * labels, header rows, a permission check list and a typed-value row, and most of them bind their
 * view model to the page before initializing it. Concrete builders come from CreateTypedBuilder,
 * which instantiates the generic MonStandardEditorBuilder for a runtime type and passes on the
 * label flag and enabler; the per-property work happens in TryCreateStandardEditor.
 */
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Scripts;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.Utils;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Common;
using Briretec.Mos.Core.Common.History;
using Briretec.Mos.Core.DataSources;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Permissions;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Stores;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Core.Utils;
using Briretec.Mos.Devices;
using Briretec.Mos.Devices.IEC60870;
using Briretec.Mos.Devices.Modbus;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Devices.S7;
using Briretec.Mos.Devices.Snmp;
using Briretec.Mos.Stores.DataConnectors;
using Briretec.Mos.Stores.DataConnectors.Addresses;
using Briretec.Mos.Stores.Influx;
using Briretec.Mos.Stores.Mongo;
using Briretec.Mos.Stores.Rest;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer
{
    /// <summary>
    /// Base for editor builders. An instance carries only the label flag and the enabler delegate;
    /// every table and helper below is static and shared by all builders.
    /// </summary>
    public abstract class MonStandardEditorBuilderBase
    {
        /// <summary>
        /// Maps an enum type to the items a combo box offers for it, in display order. Each item
        /// pairs the text shown to the user with the enum value stored when it is selected. The
        /// text is chosen per entry and need not match the member name: "Percent" selects
        /// MonDeadbandMode.Percentage, and "All" selects MonDataSetAddressCursorMode.Full. An enum
        /// type with no key here has no list, and a member left out of a list cannot be picked from
        /// it. The dictionary and its lists are shared by every caller, so a change made to one is
        /// seen by every later reader.
        /// </summary>
        public static readonly Dictionary<Type, List<MonComboBoxItemViewModel>> ItemsSource =
            new Dictionary<Type, List<MonComboBoxItemViewModel>>
            {
                {
                    typeof(MonHistoryAccessRights),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonHistoryAccessRights.None),
                        new MonComboBoxItemViewModel("Read", MonHistoryAccessRights.Read)
                    }
                },
                {
                    typeof(MonSslVerificationMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Accept Any", MonSslVerificationMode.AcceptAny),
                        new MonComboBoxItemViewModel("Certificate Thumbprint", MonSslVerificationMode.ThumbPrint),
                        new MonComboBoxItemViewModel("Custom CA", MonSslVerificationMode.CustomCA),
                        new MonComboBoxItemViewModel("Verify By OS", MonSslVerificationMode.VerifyByOs)
                    }
                },
                {
                    typeof(MonTagAccessRights),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonTagAccessRights.None),
                        new MonComboBoxItemViewModel("Read", MonTagAccessRights.Read),
                        new MonComboBoxItemViewModel("Write", MonTagAccessRights.Write),
                        new MonComboBoxItemViewModel("Read, Write", MonTagAccessRights.ReadWrite)
                    }
                },
                {
                    typeof(MonChangeTrigger),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Status, Value", MonChangeTrigger.StatusValue),
                        new MonComboBoxItemViewModel("Status, Value, Timestamp", MonChangeTrigger.StatusValueTimestamp)
                    }
                },
                {
                    typeof(MonInfluxRPDurationUnit),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Day", MonInfluxRPDurationUnit.Days),
                        new MonComboBoxItemViewModel("Hour", MonInfluxRPDurationUnit.Hours)
                    }
                },
                {
                    typeof(MonBacklogMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonBacklogMode.None),
                        new MonComboBoxItemViewModel("Cyclic", MonBacklogMode.Cyclic)
                    }
                },
                {
                    typeof(MonNoSqlType),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("MS Azure Cosmos DB", MonNoSqlType.AzureCosmosDB),
                        new MonComboBoxItemViewModel("Mongo DB", MonNoSqlType.MongoDB)
                    }
                },
                {
                    typeof(MonHttpMethodType),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("POST", MonHttpMethodType.Post),
                        new MonComboBoxItemViewModel("PUT", MonHttpMethodType.Put)
                    }
                },
                {
                    typeof(MonDeadbandMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonDeadbandMode.None),
                        new MonComboBoxItemViewModel("Absolute", MonDeadbandMode.Absolute),
                        new MonComboBoxItemViewModel("Percent", MonDeadbandMode.Percentage)
                    }
                },
                {
                    typeof(MonTimeSeriesSamplingMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonTimeSeriesSamplingMode.None),
                        new MonComboBoxItemViewModel("Discrete", MonTimeSeriesSamplingMode.Discrete),
                        new MonComboBoxItemViewModel("Analog", MonTimeSeriesSamplingMode.Analog)
                    }
                },
                {
                    typeof(MonActionAfterCommLost),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Reset Tag to Default Value", MonActionAfterCommLost.ResetToDefault),
                        new MonComboBoxItemViewModel("Keep Tag Last Value", MonActionAfterCommLost.KeepLastValue),
                    }
                },
                {
                    typeof(MonWriteMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("One by One", MonWriteMode.OneByOne),
                        new MonComboBoxItemViewModel("Batch", MonWriteMode.Batch),
                    }
                },
                {
                    typeof(MonPollingMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Auto", MonPollingMode.Auto),
                        new MonComboBoxItemViewModel("On-demand", MonPollingMode.OnDemand),
                    }
                },
                {
                    typeof(MonNetworkTransportType),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("TCP/IP", MonNetworkTransportType.TCPIP),
                        new MonComboBoxItemViewModel("UDP", MonNetworkTransportType.UDP),
                        new MonComboBoxItemViewModel("RTU over TCP/IP", MonNetworkTransportType.RTUoverTCPIP),
                    }
                },
                {
                    typeof(MonModbusOperationMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Master", MonModbusOperationMode.Master),
                        new MonComboBoxItemViewModel("Slave", MonModbusOperationMode.Slave),
                    }
                },
                {
                    typeof(MonModbusSerialTransmissionMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("ASCII", MonModbusSerialTransmissionMode.ASCII),
                        new MonComboBoxItemViewModel("RTU", MonModbusSerialTransmissionMode.RTU),
                    }
                },
                {
                    typeof(MonParity),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonParity.None),
                        new MonComboBoxItemViewModel("Odd", MonParity.Odd),
                        new MonComboBoxItemViewModel("Even", MonParity.Even),
                        new MonComboBoxItemViewModel("Mark", MonParity.Mark),
                        new MonComboBoxItemViewModel("Space", MonParity.Space),
                    }
                },
                {
                    typeof(MonStopBits),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("One", MonStopBits.One),
                        new MonComboBoxItemViewModel("One5", MonStopBits.One5),
                        new MonComboBoxItemViewModel("Two", MonStopBits.Two),
                    }
                },
                {
                    typeof(MonSizeOfIOA),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("One Octet", MonSizeOfIOA.OneOctet),
                        new MonComboBoxItemViewModel("Two Octets", MonSizeOfIOA.TwoOctets),
                        new MonComboBoxItemViewModel("Three Octets", MonSizeOfIOA.ThreeOctets),
                    }
                },
                {
                    typeof(MonSizeOfCOT),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("One Octet", MonSizeOfCOT.OneOctet),
                        new MonComboBoxItemViewModel("Two Octets", MonSizeOfCOT.TwoOctets),
                    }
                },
                {
                    typeof(MonSizeOfCA),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("One Octet", MonSizeOfCA.OneOctet),
                        new MonComboBoxItemViewModel("Two Octets", MonSizeOfCA.TwoOctets),
                    }
                },
                {
                    typeof(MonIEC60870Initialization),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Disabled", MonIEC60870Initialization.Disabled),
                        new MonComboBoxItemViewModel("Connect/Reconnect", MonIEC60870Initialization.ConnectReconnect),
                    }
                },
                {
                    typeof(MonIEC60870Schedule),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Disabled", MonIEC60870Schedule.Disabled),
                        new MonComboBoxItemViewModel("Periodically", MonIEC60870Schedule.Periodically),
                    }
                },
                {
                    typeof(MonOpcUaClientSecurityPolicy),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonOpcUaClientSecurityPolicy.None),
                        new MonComboBoxItemViewModel("Basic128Rsa15", MonOpcUaClientSecurityPolicy.Basic128Rsa15),
                        new MonComboBoxItemViewModel("Basic256", MonOpcUaClientSecurityPolicy.Basic256),
                        new MonComboBoxItemViewModel("Basic256Sha256", MonOpcUaClientSecurityPolicy.Basic256Sha256)
                    }
                },
                {
                    typeof(MonOpcUaClientSecurityPolicyMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonOpcUaClientSecurityPolicyMode.None),
                        new MonComboBoxItemViewModel("Sign", MonOpcUaClientSecurityPolicyMode.Sign),
                        new MonComboBoxItemViewModel("SignAndEncrypt", MonOpcUaClientSecurityPolicyMode.SignAndEncrypt)
                    }
                },
                {
                    typeof(MonOpcUaClientUpdateMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Subscription", MonOpcUaClientUpdateMode.Subscription),
                        new MonComboBoxItemViewModel("Poll", MonOpcUaClientUpdateMode.Poll)
                    }
                },
                {
                    typeof(MonOpcUaClientTimestampSettings),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Source", MonOpcUaClientTimestampSettings.Source),
                        new MonComboBoxItemViewModel("Server", MonOpcUaClientTimestampSettings.Server)
                    }
                },
                {
                    typeof(MonOpcUaClientDeadbandType),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonOpcUaClientDeadbandType.None),
                        new MonComboBoxItemViewModel("Percent", MonOpcUaClientDeadbandType.Percent),
                        new MonComboBoxItemViewModel("Absolute", MonOpcUaClientDeadbandType.Absolute)
                    }
                },
                {
                    typeof(MonOpcUaClientDataChangeTrigger),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Status", MonOpcUaClientDataChangeTrigger.Status),
                        new MonComboBoxItemViewModel("StatusValue", MonOpcUaClientDataChangeTrigger.StatusValue),
                        new MonComboBoxItemViewModel("StatusValueTimestamp", MonOpcUaClientDataChangeTrigger.StatusValueTimestamp)
                    }
                },
                {
                    typeof(MonOpcUaClientAuthMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Anonymous", MonOpcUaClientAuthMode.Anonymous),
                        new MonComboBoxItemViewModel("Username", MonOpcUaClientAuthMode.Username)
                    }
                },
                {
                    typeof(MonSnmpVersion),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("V1", MonSnmpVersion.V1),
                        new MonComboBoxItemViewModel("V2", MonSnmpVersion.V2),
                    }
                },
                {
                    typeof(MonS7ConnectionType),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("PG", MonS7ConnectionType.PG),
                        new MonComboBoxItemViewModel("OP", MonS7ConnectionType.OP),
                        new MonComboBoxItemViewModel("PC", MonS7ConnectionType.PC),
                    }
                },
                {
                    typeof(MonS7PduSizes),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("240", MonS7PduSizes.PduSize240),
                        new MonComboBoxItemViewModel("480", MonS7PduSizes.PduSize480),
                        new MonComboBoxItemViewModel("960", MonS7PduSizes.PduSize960)
                    }
                },
                {
                    typeof(MonTimestampUsage),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Field Value", MonTimestampUsage.FieldValue),
                        new MonComboBoxItemViewModel("Current Time", MonTimestampUsage.CurrentTime),
                    }
                },
                {
                    typeof(MonStatusUsage),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Field Value", MonStatusUsage.FieldValue),
                        new MonComboBoxItemViewModel("Default", MonStatusUsage.Default),
                    }
                },
                {
                    typeof(MonSortOrder),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Descending", MonSortOrder.Descending),
                        new MonComboBoxItemViewModel("Ascending", MonSortOrder.Ascending),
                    }
                },
                {
                    typeof(MonTimestampOptions),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonTimestampOptions.None),
                        new MonComboBoxItemViewModel("RFC3339", MonTimestampOptions.Rfc3339),
                        new MonComboBoxItemViewModel("Unix Seconds", MonTimestampOptions.UnixSeconds),
                        new MonComboBoxItemViewModel("Unix Milliseconds", MonTimestampOptions.UnixMilliseconds)
                    }
                },
                {
                    typeof(MonLimitLocation),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonLimitLocation.None),
                        new MonComboBoxItemViewModel("After SELECT", MonLimitLocation.AfterSelect),
                        new MonComboBoxItemViewModel("After ORDER BY", MonLimitLocation.AfterOrderBy),
                    }
                },
                {
                    typeof(MonDataSetAddressCursorMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("All", MonDataSetAddressCursorMode.Full),
                        new MonComboBoxItemViewModel("By Index", MonDataSetAddressCursorMode.IndexOnly),
                        new MonComboBoxItemViewModel("By Index or Last", MonDataSetAddressCursorMode.IndexOnlyOrLast),
                        new MonComboBoxItemViewModel("First", MonDataSetAddressCursorMode.FirstOnly),
                        new MonComboBoxItemViewModel("Last", MonDataSetAddressCursorMode.LastOnly),
                    }
                },
                {
                    typeof(MonConnectorAddressQualifier),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonConnectorAddressQualifier.None),
                        new MonComboBoxItemViewModel("Timestamp (without time zone)", MonConnectorAddressQualifier.Timestamp),
                        new MonComboBoxItemViewModel("Tag", MonConnectorAddressQualifier.Tag),
                    }
                },
                {
                    typeof(MonRestRequestMethod),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("GET", MonRestRequestMethod.GET),
                        new MonComboBoxItemViewModel("POST", MonRestRequestMethod.POST),
                        new MonComboBoxItemViewModel("PUT", MonRestRequestMethod.PUT),
                        new MonComboBoxItemViewModel("DELETE", MonRestRequestMethod.DELETE),
                    }
                },
                {
                    typeof(MonRestParameterKind),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Query Param", MonRestParameterKind.QueryParam),
                        new MonComboBoxItemViewModel("HTTP Header", MonRestParameterKind.HttpHeader),
                    }
                },
                {
                    typeof(MonOpcUaAliasMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("If Does Not Exist", MonOpcUaAliasMode.IfDoesNotExist),
                        new MonComboBoxItemViewModel("Always", MonOpcUaAliasMode.Always),
                    }
                },
                {
                    typeof(MonServerObjectsAccessMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Not Allowed", MonServerObjectsAccessMode.NotAllowed),
                        new MonComboBoxItemViewModel("Read Only", MonServerObjectsAccessMode.ReadOnly),
                        new MonComboBoxItemViewModel("Read/Write", MonServerObjectsAccessMode.ReadWrite),
                    }
                },
                {
                    typeof(MonOpcUaSecurityPolicyMode),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("None", MonOpcUaSecurityPolicyMode.None),
                        new MonComboBoxItemViewModel("Sign", MonOpcUaSecurityPolicyMode.Sign),
                        new MonComboBoxItemViewModel("Sign and Encrypt", MonOpcUaSecurityPolicyMode.SignAndEncrypt),
                        new MonComboBoxItemViewModel("Sign; Sign and Encrypt", MonOpcUaSecurityPolicyMode.SignAndNoneAndEncrypt),
                    }
                },
                {
                    typeof(MonOpcUaAliasType),
                    new List<MonComboBoxItemViewModel>
                    {
                        new MonComboBoxItemViewModel("Simple", MonOpcUaAliasType.Simple),
                        new MonComboBoxItemViewModel("Regex", MonOpcUaAliasType.Regex),
                    }
                },

            };

        /// <summary>
        /// All data types from MonDataType.DataTypes, labelled by
        /// MonDataAddressEditorUtils.GetDisplayString and sorted by that label with the default
        /// string comparer. The resulting order follows the label text, not the order of the source
        /// collection.
        /// </summary>
        public static readonly List<MonComboBoxItemViewModel> DataTypeItems =
            MonDataType.DataTypes.Select(x =>
                    new MonComboBoxItemViewModel(MonDataAddressEditorUtils.GetDisplayString(x.Value), x.Value))
                .OrderBy(x => x.DisplayText).ToList();

        /// <summary>
        /// Built the same way as DataTypeItems but keeps only the types whose IsArray is false, so
        /// array types are never offered. It is sorted by the same key, so its entries keep the
        /// same relative order as in DataTypeItems.
        /// </summary>
        public static readonly List<MonComboBoxItemViewModel> ScalarDataTypeItems = MonDataType.DataTypes
            .Where(x => !x.Value.IsArray)
            .Select(x => new MonComboBoxItemViewModel(MonDataAddressEditorUtils.GetDisplayString(x.Value), x.Value))
            .OrderBy(x => x.DisplayText).ToList();

        /// <summary>
        /// Created empty with room for every data type plus one; the static constructor fills it.
        /// Static field initializers run in textual order, so DataTypeItems must stay declared
        /// above this field. If it were moved below, DataTypeItems would still be null here and
        /// reading its Count would throw during type initialization. Every later access to the
        /// class would then fail with a TypeInitializationException.
        /// </summary>
        public static readonly List<MonComboBoxItemViewModel> DataTypeItemsWithNull =
            new List<MonComboBoxItemViewModel>(DataTypeItems.Count + 1);

        /// <summary>
        /// Runs only after every static field initializer has finished, including the lists
        /// declared below it, so DataTypeItems is complete when it is copied here.
        /// </summary>
        static MonStandardEditorBuilderBase()
        {
            // The first entry carries a null value so a combo box can offer leaving the data type
            // unset; its text is "(default)".
            DataTypeItemsWithNull.Add(new MonComboBoxItemViewModel("(default)", null));
            // The data types follow in the same sorted order as DataTypeItems, giving Count + 1
            // items in total, which matches the capacity reserved above.
            DataTypeItemsWithNull.AddRange(DataTypeItems);
        }

        /// <summary>
        /// Adds OLE Automation as the second choice to the four MonTimestampOptions entries that
        /// ItemsSource lists. Which editor uses this list instead of the ItemsSource one is decided
        /// by the caller.
        /// </summary>
        public static readonly List<MonComboBoxItemViewModel> OdbcTimestampOptions =
            new List<MonComboBoxItemViewModel>
            {
                new MonComboBoxItemViewModel("None", MonTimestampOptions.None),
                new MonComboBoxItemViewModel("OLE Automation", MonTimestampOptions.OLEAutomation),
                new MonComboBoxItemViewModel("RFC3339", MonTimestampOptions.Rfc3339),
                new MonComboBoxItemViewModel("Unix Seconds", MonTimestampOptions.UnixSeconds),
                new MonComboBoxItemViewModel("Unix Milliseconds", MonTimestampOptions.UnixMilliseconds)
            };

        /// <summary>
        /// Differs from the ItemsSource list for MonTimestampOptions by offering AsTimestamp, shown
        /// as "Timestamp without timezone", between RFC3339 and Unix Seconds.
        /// </summary>
        public static readonly List<MonComboBoxItemViewModel> PostgresTimestampOptions =
            new List<MonComboBoxItemViewModel>
            {
                new MonComboBoxItemViewModel("None", MonTimestampOptions.None),
                new MonComboBoxItemViewModel("RFC3339", MonTimestampOptions.Rfc3339),
                new MonComboBoxItemViewModel("Timestamp without timezone", MonTimestampOptions.AsTimestamp),
                new MonComboBoxItemViewModel("Unix Seconds", MonTimestampOptions.UnixSeconds),
                new MonComboBoxItemViewModel("Unix Milliseconds", MonTimestampOptions.UnixMilliseconds)
            };

        /// <summary>
        /// Has no None entry, so a combo box bound to this list cannot select
        /// MonTimestampOptions.None; it offers only RFC3339 and the two Unix forms.
        /// </summary>
        public static readonly List<MonComboBoxItemViewModel> RestfulTimestampOptions =
            new List<MonComboBoxItemViewModel>
            {
                new MonComboBoxItemViewModel("RFC3339", MonTimestampOptions.Rfc3339),
                new MonComboBoxItemViewModel("Unix Seconds", MonTimestampOptions.UnixSeconds),
                new MonComboBoxItemViewModel("Unix Milliseconds", MonTimestampOptions.UnixMilliseconds)
            };

        /// <summary>
        /// Protected, so instances come only from derived builders, such as those made through
        /// CreateTypedBuilder, which passes both arguments through unchanged.
        /// </summary>
        protected MonStandardEditorBuilderBase(bool shouldDisplayLabels,
            Func<MonPropertyPageViewModel, MonPropertyViewerObjectInfo, MonPropertyViewerPropertyInfo, IObservable<bool>> standardEnabler)
        {
            ShouldDisplayLabels = shouldDisplayLabels;
            // Kept as a delegate rather than evaluated here, so a separate enabled-state stream
            // can be produced for each page, object and property it is called with.
            StandardEnabler = standardEnabler;
        }

        /// <summary>
        /// Creates the builder specialised for sourceType at run time, so callers that hold only a
        /// Type still get the generic MonStandardEditorBuilder. For example, passing some settings
        /// class C constructs MonStandardEditorBuilder&lt;C&gt; with the given flag and enabler.
        /// </summary>
        public static MonStandardEditorBuilderBase CreateTypedBuilder(Type sourceType, bool shouldCreateLabels,
            Func<MonPropertyPageViewModel, MonPropertyViewerObjectInfo, MonPropertyViewerPropertyInfo,
                IObservable<bool>> standardEnabler)
        {
            // Activator matches the two arguments by position to a public constructor, so
            // MonStandardEditorBuilder<T> must keep a public constructor taking the bool and the
            // Func; otherwise this throws MissingMethodException. MakeGenericType throws
            // ArgumentException if sourceType breaks the type parameter's constraints. The cast
            // requires the constructed type to derive from this class.
            return (MonStandardEditorBuilderBase)Activator.CreateInstance(
                typeof(MonStandardEditorBuilder<>).MakeGenericType(sourceType),
                shouldCreateLabels, standardEnabler);
        }

        /// <summary>
        /// Creates a label cell that shows text, typically placed in front of an editor in the same
        /// row.
        /// </summary>
        public static IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel> CreateDisplayTextLabel(
            MonPropertyPageViewModel bound, string text)
        {
            var viewModel = new MonPropertyViewerLabelViewModel()
            {
                Label = text
            };
            // The factories here that bind a page call SetBound before Initialize; keep that order
            // when adding new ones.
            viewModel.SetBound(bound);
            // A label edits no property, so it is initialized with the shared default control
            // model rather than a property accessor.
            viewModel.Initialize(MonPropertyViewerControlModel.Default);
            return viewModel;
        }

        /// <summary>
        /// Label overload that takes its text from the property's display name;
        /// CreateTypeValueObjectEditor uses it for its first cell.
        /// </summary>
        public static IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel> CreateDisplayTextLabel(
            MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            return CreateDisplayTextLabel(bound, property.GetDisplayName());
        }

        /// <summary>
        /// Builds a one-cell row holding a check list in which each visible permission flag gets
        /// one checkbox. The permissions value travels through the accessor as a long, so each
        /// checkbox can be tied to one bit of it. getterExpression only supplies change
        /// notifications, while getter and setter do the actual reading and writing. Which flags
        /// appear depends on the category that getAccessCategory returns for objectToCategory.
        /// </summary>
        public static MonPropertyRow CreateClientAccessPermissionsEditor<T>(MonPropertyPageViewModel bound,
            Expression<Func<T, MonClientAccessPermissions>> getterExpression,
            Func<T, MonClientAccessPermissions> getter,
            Action<T, MonClientAccessPermissions> setter,
            Func<Type, MonClientAccessCategory> getAccessCategory, string header, IObservable<bool> enabler, Type objectToCategory)
        {
            var viewModel = new MonPropertyViewerCheckListViewModel<T>()
            {
                Header = header,
            };
            viewModel.SetBound(bound);
            // WhenAnyValue on getterExpression is reduced to Unit, so the stream only signals that
            // the property changed; the current value is then read through getter. The flags are
            // widened to long here and narrowed back in the setter, so the check list never
            // handles the enum type itself. The last argument is passed as null.
            var accessor = new MonInputPropertyAccessor<T, long>(x => x.WhenAnyValue(getterExpression).Select(y => Unit.Default), x => (long)getter(x),
                (x, value) =>
                {
                    // The cast from long does not validate the number. Whatever bit pattern the
                    // check list produces is stored as the permissions value, including
                    // combinations that match no named member.
                    setter.Invoke(x, (MonClientAccessPermissions)value);
                }, enabler, null);

            viewModel.Initialize(accessor);

            // Computed once before the loop, so the same category decides visibility for every
            // flag.
            var category = getAccessCategory(objectToCategory);
            // Enum.GetValues returns members ordered by their unsigned binary value, so checkboxes
            // appear from the lowest bit upward.
            foreach (MonClientAccessPermissions value in Enum.GetValues(typeof(MonClientAccessPermissions)))
            {
                // Converted to long so the tests and the logarithm below work on a plain number.
                long longValue = (long)value;
                // Zero sets no bit and -1 sets every bit, so neither can stand for a single
                // checkbox, and both are skipped.
                if (longValue == 0 || longValue == -1) continue;
                // A flag that MonMosUtils.IsVisiblePermission rejects for this category gets no
                // checkbox at all.
                if (!MonMosUtils.IsVisiblePermission(value, category)) continue;
                // The title is looked up by member name through MonMosUtils.GetDisplayName rather
                // than being shown as the raw member name.
                var title = MonMosUtils.GetDisplayName(typeof(MonClientAccessPermissions), value.ToString());
                // Gives the index of the highest set bit, because Log2 is truncated toward zero by
                // the cast. For a single-bit flag that is its own bit: 8 gives 3, and 1 gives 0.
                var bitIndex = longValue == -1 ? -1 : (int)Math.Log2(longValue);
                // Each item receives the parent view model and the bit index computed above,
                // together with its display title.
                viewModel.Checkboxes.Add(new MonPropertyViewerCheckListItemViewModel(viewModel, bitIndex)
                { Title = title });
            }
            // The row holds only the check list with no separate label cell, so the header set on
            // the view model is the only caption for the property.
            return new MonPropertyRow(viewModel);
        }

        /// <summary>
        /// Builds a row whose single cell is a header spanning columnSpan grid columns; for
        /// example, 2 makes it cover two columns.
        /// </summary>
        public static MonPropertyRow CreateHeaderRow(string header, int columnSpan)
        {
            // The collection initializer calls the row's Add, so the header view model becomes its
            // only cell. Unlike the other factories, this one binds no page and does not call
            // Initialize.
            return new MonPropertyRow()
            {

                new MonPropertyViewerHeaderViewModel()
                {
                    Header = header,
                    GridColumnSpan = columnSpan
                }
            };
        }

        /// <summary>
        /// Returns false when modelType is IMonExpression or implements or derives from it, and
        /// when it is exactly MonExpressionGroupActionSettings; any other type returns true. A
        /// subclass of MonExpressionGroupActionSettings that does not implement IMonExpression
        /// still returns true, because the second test is an exact type comparison. A null
        /// modelType also returns true, since IsAssignableFrom(null) is false.
        /// </summary>
        public static bool IsTypeEditorAllowNull(Type modelType)
        {
            return !typeof(IMonExpression).IsAssignableFrom(modelType) &&
                   modelType != typeof(MonExpressionGroupActionSettings);
        }

        /// <summary>
        /// Builds a two-cell row: the property's display name as a label, then a typed-value
        /// editor. The editor's control model is constructed with null rather than the Default used
        /// by the label. Unlike the permission editor, it receives no property accessor from this
        /// method.
        /// </summary>
        public static MonPropertyRow CreateTypeValueObjectEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow
            {
                CreateDisplayTextLabel(bound, property),
            };
            var model = new MonPropertyViewerControlModel(null);
            var viewModel = new MonPropertyViewerTypedValueViewModel();
            viewModel.SetBound(bound);
            viewModel.Initialize(model);
            // Appended after initialization, so it becomes the second cell, following the label.
            row.Add(viewModel);

            return row;
        }

        /// <summary>
        /// Read-only; set once at construction from the flag passed in, for example through
        /// CreateTypedBuilder.
        /// </summary>
        protected bool ShouldDisplayLabels { get; }

        /// <summary>
        /// Given the page, the object and the property, returns a stream of enabled states. One
        /// delegate serves every property this builder handles.
        /// </summary>
        protected Func<MonPropertyPageViewModel, MonPropertyViewerObjectInfo,
            MonPropertyViewerPropertyInfo, IObservable<bool>> StandardEnabler { get; }

        /// <summary>
        /// Derived builders, including the MonStandardEditorBuilder made by CreateTypedBuilder,
        /// implement this. The bool reports whether an editor was produced for the property, and
        /// rows is the list the caller supplies to receive the new rows.
        /// </summary>
        public abstract bool TryCreateStandardEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model,
            MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows);
    }

}
