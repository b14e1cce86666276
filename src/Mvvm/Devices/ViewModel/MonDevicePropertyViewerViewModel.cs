/*
 * Builds the editor pages of a property viewer for IEC 60870 and OPC UA devices, Influx
 * connectors, connector channels and requesters. GeneratePageMarkup picks the grid layout for a
 * page from its target type and its first property. GeneratePropertyEditor first lets the base
 * class add its rows. It then finds the first matching family of the target type and adds a custom
 * row for certain property names. Each private Create* helper builds one MonPropertyRow in the
 * same way: an optional label, then an editor view model. Each editor gets SetBound(bound) before
 * Initialize, and the accessor it receives pairs a change observable with a getter and a setter.
 * The list editors are fed adapters that observe SelectedObject, so they follow the current
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Devices.Model;
using Briretec.Mos.Administrator.Mvvm.OpcUaClient.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Devices.IEC60870;
using Briretec.Mos.Devices.IEC60870.CS104;
using Briretec.Mos.Devices.OpcUaClient;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.Connectors;
using Briretec.Mos.Stores.DataConnectors;
using Briretec.Mos.Stores.Influx;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Devices.ViewModel {

    /// <summary>
    /// The <see cref="MonDevicePropertyViewerViewModel"/> generates the visual interface to
    /// set properties of IEC 60870 and OPC UA device drivers as well as
    /// the connectors and channels.
    /// </summary>
    public class MonDevicePropertyViewerViewModel : MonPropertyViewerViewModel {

        /// <inheritdoc/>
        protected override void InitializeCore(IObservable<IMonViewModelBase> model)
        {
            // The base initialization runs first and ShowTitle is set afterwards, so the value
            // true set here is the one left in place.
            base.InitializeCore(model);
            ShowTitle = true;
        }

        /// <inheritdoc/>
        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // oneProperty is true only when the page holds exactly one property. property is the
            // descriptor of the first property, or null when the page has none; the ?. checks
            // below then fail and the page falls through to the default layout.
            var oneProperty = page.Model.Properties.Count == 1;
            var property = page.Model.Properties.FirstOrDefault()?.Descriptor;

            var type = page.Model.TargetType;

            // OPC UA primary device pages whose first property is CertificateVerificationMode or
            // Certificates get a fixed 2×2 grid. The star row takes the remaining height and the
            // auto row sizes to its content; the auto column sizes to its content and the star
            // column takes the rest. oneProperty is not checked here, only the name of the first
            // property.
            if (type == typeof(MonOpcUaClientPrimaryDevice)) {
                if (property?.Name == nameof(MonOpcUaClientPrimaryDevice.CertificateVerificationMode) ||
                    property?.Name == nameof(MonOpcUaClientPrimaryDevice.Certificates)) {

                    page.Rows.Add(new MonPropertyRowViewModel() {
                        Height = new GridLength(1, GridUnitType.Star)
                    });
                    page.Rows.Add(new MonPropertyRowViewModel() {
                        Height = GridLength.Auto
                    });

                    page.Columns.Add(new MonPropertyColumnViewModel() { Width = GridLength.Auto });
                    page.Columns.Add(new MonPropertyColumnViewModel() { Width = new GridLength(1, GridUnitType.Star) });
                    return;
                }
            }

            // Influx connector pages are matched by exact type, the literal title "Main" and the
            // sub-category flag. They get the blocks markup with the arguments 10 and true instead
            // of the default 20 and false used at the end of this method.
            if (type == typeof(MonInfluxConnector) && page.Title == "Main" && page.Model.IsSubCategory) {
                MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, GridLength.Star, 10, true);
                return;
            }

            // IsAssignableFrom also matches any type that implements the requester interface. A
            // page that holds only Template, Parameters or NsTable gets the wide layout, which
            // fits the editors for those properties created below with GridColumnSpan = 2.
            if (oneProperty && typeof(IMonCommonAbstractRequester).IsAssignableFrom(type)) {
                if (property?.Name == nameof(IMonCommonAbstractRequester.Template) ||
                property?.Name == nameof(IMonCommonAbstractRequester.Parameters) ||
                property?.Name == nameof(IMonCommonAbstractRequester.NsTable)) {
                    MonMarkupUtils.CreateWideMarkup(page);
                    return;
                }
            }

            // A REST channel page that holds only Headers gets the wide layout for the same
            // reason: its header list editor spans two columns.
            if (oneProperty && type == typeof(MonRestChannel)) {
                if (property?.Name == nameof(MonRestChannel.Headers)) {
                    MonMarkupUtils.CreateWideMarkup(page);
                    return;
                }
            }

            // Every page not matched above gets the default blocks layout. For example, an Influx
            // connector page titled "Other" reaches this line.
            MonMarkupUtils.CreatedBlocksMarkup(page, 1, GridLength.Auto, GridLength.Star, 20, false);
        }

        /// <inheritdoc/>
        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property,
            List<MonPropertyRow> rows, int editorCount)
        {
            // The base editors are generated first; the branches below only append further rows to
            // the same rows list after what the base added.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

            // The family flags are worked out from model.TargetType. All of them except
            // isInfluxConnector use IsAssignableFrom, so types that derive from or implement the
            // interface also match, while the Influx check needs the exact type.
            var isIEC60870 = typeof(IMonIEC60870Device).IsAssignableFrom(model.TargetType); ;

            var isOpcUa = typeof(IMonOpcUaClientDevice).IsAssignableFrom(model.TargetType);

            var isInfluxConnector = typeof(MonInfluxConnector) == model.TargetType;

            var isConnectorOrChannel = typeof(IMonAbstractConnectorChannel).IsAssignableFrom(model.TargetType);

            var isRequester = typeof(IMonAbstractRequester).IsAssignableFrom(model.TargetType);

            // The families are tested in a fixed order, and each matching branch returns. A type
            // that matches two families gets only the rows of the first one. Property names that
            // no case lists add nothing beyond the base rows.
            if (isIEC60870) {
                switch (property.Descriptor.Name) {
                    case nameof(IMonIEC60870Device.DeviceTimeZone): {
                        var row = CreateDeviceTimeZoneEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                    case nameof(IMonIEC60870Device.CustomCaCertificate): {
                        var row = CreateIec60870CustomCaCertificateEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                    case nameof(IMonIEC60870Device.ClientCertificate): {
                        var row = CreateIec60870OwnCertificateEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                }
                return;
            }

            // For OPC UA, SecurityPolicyMode adds a pull-server-certificate button row, not an
            // editor for that property. Certificates adds the certificate collection presenter.
            if (isOpcUa) {
                switch (property.Descriptor.Name) {
                    case nameof(IMonOpcUaClientDevice.SecurityCertificate): {
                        var row = CreateOpcUaOwnCertificateEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                    case nameof(IMonOpcUaClientDevice.Password): {
                        var row = CreateOpcUaPasswordEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                    case nameof(IMonOpcUaClientDevice.SecurityPolicyMode): {
                        var row = CreateOpcUaPullCertificateEditor(bound);
                        rows.Add(row);
                    }
                    break;
                    case nameof(IMonOpcUaClientDevice.Certificates): {
                        var row = CreateOpcUaCertificateCollectionEditor(bound);
                        rows.Add(row);
                    }
                    break;
                }
                return;
            }

            // QueryTemplate is the one case here that adds two rows, a label row and a code editor
            // row, through AddRange.
            if (isInfluxConnector) {
                switch (property.Descriptor.Name) {
                    case nameof(MonInfluxConnector.Password): {
                        var row = CreateInfluxPasswordEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                    case nameof(MonInfluxConnector.CustomCaCertificate): {
                        var row = CreateInfluxCaCertificateEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                    case nameof(MonInfluxConnector.QueryTemplate): {
                        var rws = CreateInfluxQueryEditor(bound, property);
                        rows.AddRange(rws);
                    }
                    break;
                }
                return;
            }

            // The case labels come from nameof on different types, but they are compared as plain
            // strings, so the match is on the name alone. The ID case also checks for the exact
            // MonOdbcChannel type, so channels of other types that have an ID get no setup button.
            if (isConnectorOrChannel) {
                switch (property.Descriptor.Name) {
                    case nameof(MonOdbcChannel.ID): {
                        if (model.TargetType == typeof(MonOdbcChannel)) {
                            var row = CreateSetupOdbcButton(bound, property);
                            rows.Add(row);
                        }
                    }
                    break;
                    case nameof(IMonDatabaseChannel.Password): {
                        // Only an exact MonInflux2XChannel gets the token prompt text; every other
                        // channel gets the password prompt.
                        var msgString = model.TargetType == typeof(MonInflux2XChannel) ? Resources.Text_PasswordEditor_PleaseSpecifyToken :
                            Resources.Text_PasswordEditor_PleaseEnterPassword;
                        var row = CreateConnectorSecretEditor(bound, property, msgString);
                        rows.Add(row);
                    }
                    break;
                    case nameof(IMonDatabaseChannel.CustomCaCertificate): {
                        var row = CreateConnectorCaCertificateEditor(bound, property);
                        rows.Add(row);
                    }
                    break;
                }
                // The REST Headers check stands outside the switch, so it runs after the switch
                // for any property of a REST channel, whatever case matched there.
                if (model.TargetType == typeof(MonRestChannel)) {
                    if (property.Descriptor.Name == nameof(MonRestChannel.Headers)) {
                        var row = CreateRestHeadersEditor(bound);
                        rows.Add(row);
                    }
                }
                return;
            }

            // The requester checks run in order, and each one returns after adding one row. For
            // example, if a type implements both the Postgres and ODBC requester interfaces, its
            // TimestampOptions property gets the Postgres option list and the ODBC list is never
            // reached.
            if (isRequester) {
                switch (property.Descriptor.Name) {
                    // TimestampTimeZone is handled for every requester before the
                    // interface-specific checks, and the method returns at once.
                    case nameof(IMonAbstractRequester.TimestampTimeZone): {
                        var row = CreateTimestampZoneEditor(bound, property);
                        rows.Add(row);
                    }
                    return;
                }
                if (typeof(IMonCommonPostgresRequester).IsAssignableFrom(model.TargetType)) {
                    if (property.Descriptor.Name == nameof(MonPostgresChannel.TimestampOptions)) {
                        var row = CreateTimestampOptions(bound, property,
                            MonStandardEditorBuilderBase.PostgresTimestampOptions);
                        rows.Add(row);
                        return;
                    }
                }
                if (typeof(IMonCommonOdbcRequester).IsAssignableFrom(model.TargetType)) {
                    if (property.Descriptor.Name == nameof(IMonAbstractRequester.TimestampOptions)) {
                        var row = CreateTimestampOptions(bound, property,
                            MonStandardEditorBuilderBase.OdbcTimestampOptions);
                        rows.Add(row);
                        return;
                    }
                }
                if (typeof(IMonCommonCustomQueryTemplate).IsAssignableFrom(model.TargetType)) {
                    if (property.Descriptor.Name == nameof(IMonCommonCustomQueryTemplate.Template)) {
                        var row = CreateQueryTemplateEditor(bound, property);
                        rows.Add(row);
                        return;
                    }
                }
                if (typeof(IMonCommonRestRequester).IsAssignableFrom(model.TargetType)) {
                    if (property.Descriptor.Name == nameof(IMonCommonRestRequester.TimestampOptions)) {
                        var row = CreateTimestampOptions(bound, property,
                            MonStandardEditorBuilderBase.RestfulTimestampOptions);
                        rows.Add(row);
                        return;
                    }
                    if (property.Descriptor.Name == nameof(IMonCommonRestRequester.Parameters)) {
                        var row = CreateRestParametersEditor(bound);
                        rows.Add(row);
                        return;
                    }
                    if (property.Descriptor.Name == nameof(IMonCommonRestRequester.NsTable)) {
                        var row = CreateNsTableEditor(bound);
                        rows.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a time-zone combo box for IEC 60870 devices. The label is added only when
        /// ShouldDisplayLabels is set. Each combo item shows a time-zone description and stores its
        /// IANA id, so the device property receives the IANA id string. Both the getter and the
        /// setter cast the device to IMonCommonIEC60870Device, so a target that does not implement
        /// that interface fails with InvalidCastException on access.
        /// </summary>
        private MonPropertyRow CreateDeviceTimeZoneEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow();

            if (ShouldDisplayLabels)
                row.Add(MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property));

            var editor = new MonPropertyViewerTextComboBoxViewModel<IMonIEC60870Device>(
                MonAdminUtils.GetTimeZones().Select(x =>
                    new MonComboBoxItemViewModel(
                        x.Description, x.IANAId)).ToArray());

            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonIEC60870Device, string>(x => x.WhenAnyValue(y => y.DeviceTimeZone).Select(y => Unit.Default),
                (IMonIEC60870Device x) => ((IMonCommonIEC60870Device)x).DeviceTimeZone,
                (IMonIEC60870Device d, string value) => ((IMonCommonIEC60870Device)d).DeviceTimeZone = value);
            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The CA certificate editor for IEC 104 primary devices. It passes false to the SSL
        /// editor, while the own-certificate editor below passes true; the two helpers otherwise
        /// differ only in which certificate property the accessor reads and writes.
        /// </summary>
        private MonPropertyRow CreateIec60870CustomCaCertificateEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerSslViewModel<IMonIEC104PrimaryDevice>(false);
            editor.SetBound(bound);

            // The change observable maps each CustomCaCertificate change to Unit, so the editor
            // learns only that a change happened and reads the new bundle through the getter.
            var accessor = new MonInputPropertyAccessor<IMonIEC104PrimaryDevice, MonX509Bundle>(
                x => x.WhenAnyValue(y => y.CustomCaCertificate).Select(u => Unit.Default),
                (IMonIEC104PrimaryDevice x) => ((IMonCommonIEC104PrimaryDevice)x).CustomCaCertificate,
                (IMonIEC104PrimaryDevice pvd, MonX509Bundle value) =>
                    ((IMonCommonIEC104PrimaryDevice)pvd).CustomCaCertificate = value);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// Edits ClientCertificate through the SSL editor built with true; the getter and the
        /// setter cast to IMonCommonIEC104PrimaryDevice.
        /// </summary>
        private MonPropertyRow CreateIec60870OwnCertificateEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerSslViewModel<IMonIEC104PrimaryDevice>(true);
            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonIEC104PrimaryDevice, MonX509Bundle>(
                x => x.WhenAnyValue(y => y.ClientCertificate).Select(u => Unit.Default),
                (IMonIEC104PrimaryDevice x) => ((IMonCommonIEC104PrimaryDevice)x).ClientCertificate,
                (IMonIEC104PrimaryDevice pvd, MonX509Bundle value) =>
                    ((IMonCommonIEC104PrimaryDevice)pvd).ClientCertificate = value);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The OPC UA password is shown as a button labelled with the set-secret text, not as a
        /// text field. The value is read and written through
        /// IMonCommonOpcUaClientPrimaryDevice.Password.
        /// </summary>
        private MonPropertyRow CreateOpcUaPasswordEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerPasswordEditorViewModel<IMonOpcUaClientPrimaryDevice> {
                Label = Resources.Text_ButtonSetSecret
            };
            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonOpcUaClientPrimaryDevice, string>(
                x => x.WhenAnyValue(y => y.Password).Select(u => Unit.Default),
                (IMonOpcUaClientPrimaryDevice x) => ((IMonCommonOpcUaClientPrimaryDevice)x).Password,
                (IMonOpcUaClientPrimaryDevice provider, string password) =>
                    ((IMonCommonOpcUaClientPrimaryDevice)provider).Password = password);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// Edits SecurityCertificate with the same SSL editor type as the IEC 104 own certificate,
        /// also built with true.
        /// </summary>
        private MonPropertyRow CreateOpcUaOwnCertificateEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerSslViewModel<IMonOpcUaClientPrimaryDevice>(true);
            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonOpcUaClientPrimaryDevice, MonX509Bundle>(
                x => x.WhenAnyValue(y => y.SecurityCertificate).Select(u => Unit.Default),
                (IMonOpcUaClientPrimaryDevice x) => ((IMonCommonOpcUaClientPrimaryDevice)x).SecurityCertificate,
                (IMonOpcUaClientPrimaryDevice pvd, MonX509Bundle value) =>
                    ((IMonCommonOpcUaClientPrimaryDevice)pvd).SecurityCertificate = value);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The label is built from an empty string, so the label cell holds no text and the button
        /// sits in the editor column, in line with the other rows.
        /// </summary>
        private MonPropertyRow CreateOpcUaPullCertificateEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, string.Empty)
            };

            var editor = new MonPropertyViewerPullCertificateEditorViewModel {
                Label = Resources.Text_Button_PullServerCert
            };
            editor.SetBound(bound);

            // The accessor is a placeholder for the button editor. Its observable never emits, and
            // any read or write through it throws NotSupportedException.
            var accessor = new MonInputPropertyAccessor<IMonOpcUaClientPrimaryDevice, object>(
                x => Observable.Never<Unit>(Unit.Default),
                (IMonOpcUaClientPrimaryDevice x) => throw new NotSupportedException(),
                (IMonOpcUaClientPrimaryDevice provider, object non) => throw new NotSupportedException());

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The certificate collection presenter gets its own control model, built with null,
        /// instead of a property accessor. GridColumnSpan = 3 lets it stretch across the row, and
        /// the row has no label.
        /// </summary>
        private MonPropertyRow CreateOpcUaCertificateCollectionEditor(MonPropertyPageViewModel bound)
        {
            var control = new MonPropertyViewerControlModel(null);
            var editorViewModel = new MonOpcUaClientPropertyViewerCertificatesPresenterViewModel();
            editorViewModel.SetBound(bound);
            editorViewModel.Initialize(control);
            editorViewModel.GridColumnSpan = 3;

            var row = new MonPropertyRow(editorViewModel);
            return row;
        }

        /// <summary>
        /// The Influx password uses the same set-secret button. Its getter and setter go through
        /// IMonCommonSecurityPlugin, not through a connector-specific interface.
        /// </summary>
        private MonPropertyRow CreateInfluxPasswordEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerPasswordEditorViewModel<IMonInfluxConnector> {
                Label = Resources.Text_ButtonSetSecret
            };
            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonInfluxConnector, string>(
                x => x.WhenAnyValue(y => y.Password).Select(u => Unit.Default),
                (IMonInfluxConnector x) => ((IMonCommonSecurityPlugin)x).Password,
                (IMonInfluxConnector provider, string password) =>
                    ((IMonCommonSecurityPlugin)provider).Password = password);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The Influx CA certificate editor is built with false, like the other CA editors, and
        /// casts to IMonCommonSecurityPlugin.
        /// </summary>
        private MonPropertyRow CreateInfluxCaCertificateEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerSslViewModel<IMonInfluxConnector>(false);
            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonInfluxConnector, MonX509Bundle>(
                x => x.WhenAnyValue(y => y.CustomCaCertificate).Select(u => Unit.Default),
                (IMonInfluxConnector x) => ((IMonCommonSecurityPlugin)x).CustomCaCertificate,
                (IMonInfluxConnector pvd, MonX509Bundle value) =>
                    ((IMonCommonSecurityPlugin)pvd).CustomCaCertificate = value);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// Returns two rows: the label stands alone on the first, and the code editor on the second
        /// spans two columns with TSQL highlighting. The caller adds both rows with AddRange in
        /// this order.
        /// </summary>
        private IEnumerable<MonPropertyRow> CreateInfluxQueryEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var rowLabel = new MonPropertyRow(MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property));

            var rowText = new MonPropertyRow();
            var editor = new MonPropertyViewerCodeEditorViewModel<IMonInfluxConnector> {
                GridColumnSpan = 2,
                SyntaxHighlighting = "TSQL"
            };
            editor.SetBound(bound);

            // The query template is read and written through IMonCommonDatabaseConnector, while
            // changes are observed on the IMonInfluxConnector property of the same name.
            var accessor = new MonInputPropertyAccessor<IMonInfluxConnector, string>(
                x => x.WhenAnyValue(y => y.QueryTemplate).Select(y => Unit.Default),
                (IMonInfluxConnector x) => ((IMonCommonDatabaseConnector)x).QueryTemplate,
                (IMonInfluxConnector exp, string code) => ((IMonCommonDatabaseConnector)exp).QueryTemplate = code);

            editor.Initialize(accessor);
            rowText.Add(editor);
            return new[] { rowLabel, rowText };
        }

        /// <summary>
        /// Same combo box as the device time zone, but bound to the requester's TimestampTimeZone
        /// through IMonCommonAbstractRequester. The label is again added only when
        /// ShouldDisplayLabels is set.
        /// </summary>
        private MonPropertyRow CreateTimestampZoneEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow();

            if (ShouldDisplayLabels)
                row.Add(MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property));

            var editor = new MonPropertyViewerTextComboBoxViewModel<IMonAbstractRequester>(
                MonAdminUtils.GetTimeZones().Select(x =>
                    new MonComboBoxItemViewModel(
                        x.Description, x.IANAId)).ToArray());

            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonAbstractRequester, string>(x => x.WhenAnyValue(y => y.TimestampTimeZone).Select(y => Unit.Default),
                (IMonAbstractRequester x) => ((IMonCommonAbstractRequester)x).TimestampTimeZone,
                (IMonAbstractRequester d, string value) => ((IMonCommonAbstractRequester)d).TimestampTimeZone = value);
            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// windowText is passed to the password editor's constructor; GeneratePropertyEditor uses
        /// it to choose between the token and password prompts. The value goes through
        /// IMonCommonSecureDriver.
        /// </summary>
        private MonPropertyRow CreateConnectorSecretEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property, string windowText)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerPasswordEditorViewModel<IMonDatabaseChannel>(windowText) {
                Label = Resources.Text_ButtonSetSecret
            };

            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonDatabaseChannel, string>(
                x => x.WhenAnyValue(y => y.Password).Select(u => Unit.Default),
                (IMonDatabaseChannel x) => ((IMonCommonSecureDriver)x).Password,
                (IMonDatabaseChannel provider, string password) =>
                    ((IMonCommonSecureDriver)provider).Password = password);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The channel CA certificate editor, built with false; it reads and writes through
        /// IMonCommonSslDriver.
        /// </summary>
        private MonPropertyRow CreateConnectorCaCertificateEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerSslViewModel<IMonDatabaseChannel>(false);
            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonDatabaseChannel, MonX509Bundle>(
                x => x.WhenAnyValue(y => y.CustomCaCertificate).Select(u => Unit.Default),
                (IMonDatabaseChannel x) => ((IMonCommonSslDriver)x).CustomCaCertificate,
                (IMonDatabaseChannel pvd, MonX509Bundle value) =>
                    ((IMonCommonSslDriver)pvd).CustomCaCertificate = value);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        private MonPropertyRow CreateTimestampOptions(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property, List<MonComboBoxItemViewModel> list)
        {
            // A null option list is rejected before any row or editor is created.
            if(list == null)
                throw new ArgumentNullException(nameof(list));

            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };

            var editor = new MonPropertyViewerEnumComboBoxViewModel<IMonAbstractRequester>(list);
            editor.SetBound(bound);

            // The accessor works with Enum. The getter boxes TimestampOptions as Enum, and the
            // setter casts back to MonTimestampOptions, so a value of any other enum type fails
            // with InvalidCastException. Which values appear depends on the list passed in:
            // Postgres, ODBC or RESTful.
            var accessor = new MonInputPropertyAccessor<IMonAbstractRequester, Enum>(
                x => x.WhenAnyValue(y => y.TimestampOptions).Select(y => Unit.Default),
                (IMonAbstractRequester x) => (Enum)((IMonCommonAbstractRequester)x).TimestampOptions,
                (IMonAbstractRequester d, Enum value) => ((IMonCommonAbstractRequester)d).TimestampOptions = (MonTimestampOptions)value);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The ODBC setup button uses an empty label so the button stays in the editor column. The
        /// button label is the literal "Setup ODBC", not a resource string.
        /// </summary>
        private MonPropertyRow CreateSetupOdbcButton(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, string.Empty)
            };

            var editor = new MonPropertyViewerSetupOdbcEditorViewModel {
                Label = "Setup ODBC"
            };
            editor.SetBound(bound);

            // As with the pull-certificate button, the accessor never signals a change, and any
            // read or write through it throws NotSupportedException.
            var accessor = new MonInputPropertyAccessor<IMonOdbcChannel, Unit>(
                x => Observable.Never<Unit>(Unit.Default),
                (IMonOdbcChannel x) => throw new NotSupportedException(),
                (IMonOdbcChannel provider, Unit non) => throw new NotSupportedException());

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The row has no label; the code editor spans both columns and uses Scriban highlighting,
        /// which matches the wide layout chosen for single-property Template pages.
        /// </summary>
        private MonPropertyRow CreateQueryTemplateEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow();

            var editor = new MonPropertyViewerCodeEditorViewModel<IMonCommonCustomQueryTemplate> {
                GridColumnSpan = 2,
                SyntaxHighlighting = "Scriban"
            };
            editor.SetBound(bound);

            var accessor = new MonInputPropertyAccessor<IMonCommonCustomQueryTemplate, string>(
                x => x.WhenAnyValue(y => y.Template).Select(u => Unit.Default),
                (IMonCommonCustomQueryTemplate x) => x.Template ?? string.Empty,
                (IMonCommonCustomQueryTemplate pvd, string txt) => pvd.Template = txt);

            editor.Initialize(accessor);
            row.Add(editor);
            return row;
        }

        /// <summary>
        /// The adapter gets an observable of SelectedObject, not a fixed object, so the parameter
        /// list follows the viewer's selection. BuildEditors uses MonRestParameter as the item type
        /// for the list's editors.
        /// </summary>
        private MonPropertyRow CreateRestParametersEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow();

            var adapter = new MonRestParameterListAdapter(this.WhenAnyValue(x => x.SelectedObject));

            var list = new MonPropertyListViewModel<IMonCollectionViewModelBase> {
                Hint = "List of HTTP headers and query parameters",
                GridColumnSpan = 2
            };
            list.SetBound(bound);
            list.Initialize(adapter);
            list.BuildEditors(typeof(MonRestParameter));
            row.Add(list);
            return row;
        }

        /// <summary>
        /// Built like the parameters editor, but the adapter exposes shared headers and the item
        /// editors are built for MonRestSharedHeader.
        /// </summary>
        private MonPropertyRow CreateRestHeadersEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow();

            var adapter = new MonRestHeaderListAdapter(this.WhenAnyValue(x => x.SelectedObject));

            var list = new MonPropertyListViewModel<IMonCollectionViewModelBase> {
                Hint = "The Content-Length and Host headers will be added automatically when each request is sent",
                GridColumnSpan = 2
            };
            list.SetBound(bound);
            list.Initialize(adapter);
            list.BuildEditors(typeof(MonRestSharedHeader));
            row.Add(list);
            return row;
        }

        /// <summary>
        /// Creates a <see cref="MonPropertyRow"/> for editing the Restful Namespace Table.
        /// </summary>
        public MonPropertyRow CreateNsTableEditor(MonPropertyPageViewModel bound)
        {
            var row = new MonPropertyRow();

            var adapter = new MonNsTableAdapter(this.WhenAnyValue(x => x.SelectedObject));

            var list = new MonPropertyListViewModel<IMonCollectionViewModelBase> {
                Hint = "List of Namespace Mappings",
                GridColumnSpan = 2
            };
            list.SetBound(bound);
            list.Initialize(adapter);
            list.BuildEditors(typeof(MonNsTableItem));
            row.Add(list);
            return row;
        }
    }
}
