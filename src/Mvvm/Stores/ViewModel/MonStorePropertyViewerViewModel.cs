/*
 * Extends the generic property viewer with custom editors for store provider settings such as
 * certificates, REST messages, headers, secrets, passwords and the MS SQL authentication mode.
 * GeneratePropertyEditor lets the base build its rows first, then matches the property name and
 * appends a row produced by one of the private helpers. Each helper follows the same order: create
 * the editor, attach it to the page with SetBound, then Initialize it with a
 * MonInputPropertyAccessor made of a change signal, a getter and a setter. GeneratePageMarkup
 * chooses the page layout from the page title.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Core.Security;
using Briretec.Mos.Stores.Common;
using Briretec.Mos.Stores.MsSql;
using Briretec.Mos.Stores.MsSql.Runtime;
using Briretec.Mos.Stores.Rest;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Stores.ViewModel
{
    public sealed class MonStorePropertyViewerViewModel : MonPropertyViewerViewModel
    {
        #region function

        protected override void InitializeCore(IObservable<IMonViewModelBase> model)
        {
            base.InitializeCore(model);

            // The title flag is set after the base initialization, so store pages always show a
            // title regardless of what the base set.
            ShowTitle = true;
        }

        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model
                                                  , MonPropertyViewerPropertyInfo property
                                                  , List<MonPropertyRow> rows
                                                  , int editorCount)
        {
            // Custom rows are appended after whatever the base added for the same property.
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

            // Only the property name is checked here, not the target type, so any provider with a
            // property of one of these names gets the matching editor.
            switch (property.Descriptor.Name)
            {
                case nameof(IMonRemoteStoreProvider.CustomCaCertificate):
                {
                    // The helpers that return a control sequence are wrapped in a new
                    // MonPropertyRow before being added.
                    rows.Add(new MonPropertyRow(CreateCustomCaCertificateEditor(bound, property)));
                }
                    break;
                case nameof(IMonRestStoreProvider.MessageScript):
                {
                    rows.Add(new MonPropertyRow(CreateMessageEditor(bound, property)));
                }
                    break;
                case nameof(IMonRestStoreProvider.HttpHeader):
                {
                    rows.Add(new MonPropertyRow(CreateHttpHeaderEditor(bound, property)));
                }
                    break;
                case nameof(IMonRestStoreProvider.SecretString):
                {
                    rows.Add(new MonPropertyRow(CreateSecretStringEditor(bound, property)));
                }
                    break;

                case nameof(IMonRemoteStoreProvider.Password):
                {
                    // CreatePasswordEditor already returns a MonPropertyRow, so its result is
                    // added without wrapping.
                    rows.Add(CreatePasswordEditor(bound, property));
                }
                    break;
            }

            // Unlike the switch above, this branch also checks the target type, so UseCredentials
            // gets the combo box only on the MS SQL provider.
            if (model.TargetType == typeof(MonMsSqlStoreProvider)
                && property.Descriptor.Name == nameof(MonMsSqlStoreProvider.UseCredentials))
            {
                var row = new MonPropertyRow()
                {
                    MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
                };
                // A boolean combo box that offers the two authentication mode labels in place of a
                // plain true/false choice.
                var inputSecString = new MonPropertyViewerBooleanComboBoxViewModel<MonMsSqlStoreProvider>(
                    "SQL Server Authentication", "Windows Authentication");
                inputSecString.SetBound(bound);
                // The getter and setter cast the provider to the SSL store base type, so the bound
                // object must derive from that generic type or the cast throws.
                var inputSecStrAccessor =
                    new MonInputPropertyAccessor<MonMsSqlStoreProvider, bool>(
                        x => x.WhenAnyValue(y => y.UseCredentials).Select(u =>
                        {
                            // Each change of UseCredentials is reduced to a bare Unit signal, and
                            // the current value is then read through the getter.
                            return Unit.Default;
                        }),
                        x => ((MonSslStoreProvider<IMonRuntimeMsSqlStoreProvider, MonMsSqlStoreProviderPrototype>)x).UseCredentials,
                        (pvd, flag) => ((MonSslStoreProvider<IMonRuntimeMsSqlStoreProvider, MonMsSqlStoreProviderPrototype>)pvd).UseCredentials = flag);
                inputSecString.Initialize(inputSecStrAccessor);
                row.Add(inputSecString);
                rows.Add(row);
            }
        }

        /// <summary>
        /// Builds a labelled row whose button edits the REST provider's SecretString.
        /// </summary>
        private IEnumerable<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>
            CreateSecretStringEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };
            var input = new MonSecretStringEditorViewModel()
            {
                Label = Resources.Text_ButtonSetSecretString
            };
            input.SetBound(bound);
            // The accessor observes the property through IMonRestStoreProvider but reads and
            // writes it through IMonCommonRestStoreProvider, so the provider must implement both
            // interfaces.
            var inputAccessor =
                new MonInputPropertyAccessor<IMonRestStoreProvider, string>(
                    x => x.WhenAnyValue(y => y.SecretString).Select(u =>
                    {
                        return Unit.Default;
                    }), 
                    x => ((IMonCommonRestStoreProvider)x).SecretString,
                    (ds, text) => ((IMonCommonRestStoreProvider)ds).SecretString = text);
            input.Initialize(inputAccessor);
            row.Add(input);
            return row;
        }

        /// <summary>
        /// Builds a labelled row whose button edits the REST provider's HTTP header map.
        /// </summary>
        private IEnumerable<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>
            CreateHttpHeaderEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };
            var input = new MonHttpHeaderEditorViewModel()
            {
                Label = Resources.Text_ButtonSetHttpHeaders
            };
            input.SetBound(bound);
            // As with the secret string, the change signal comes from IMonRestStoreProvider while
            // the value is read and written through IMonCommonRestStoreProvider.
            var inputAccessor =
                new MonInputPropertyAccessor<IMonRestStoreProvider, MonHttpHeaderMap>(
                    x => x.WhenAnyValue(y => y.HttpHeader).Select(u =>
                    {
                        return Unit.Default;
                    }), x => ((IMonCommonRestStoreProvider)x).HttpHeader,
                    (ds, header) => ((IMonCommonRestStoreProvider)ds).HttpHeader = header);
            input.Initialize(inputAccessor);
            row.Add(input);
            return row;
        }

        /// <summary>
        /// Builds a code editor for MessageScript. The row has no display label, unlike the other
        /// helpers.
        /// </summary>
        private IEnumerable<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>
            CreateMessageEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow();
            var input = new MonPropertyViewerCodeEditorViewModel<IMonRestStoreProvider>();
            input.SetBound(bound);
            // The getter maps a null script to an empty string, so the code editor always gets
            // text to show.
            var inputAccessor =
                new MonInputPropertyAccessor<IMonRestStoreProvider, string>(
                    x => x.WhenAnyValue(y => y.MessageScript).Select(u =>
                    {
                        return Unit.Default;
                    }), 
                    x => ((IMonCommonRestStoreProvider)x).MessageScript ?? string.Empty,
                    (pvd, txt) => ((IMonCommonRestStoreProvider)pvd).MessageScript = txt);
            input.Initialize(inputAccessor);
            row.Add(input);
            return row;
        }

        /// <summary>
        /// Builds a labelled password row. It returns the row type itself, not just a control
        /// sequence.
        /// </summary>
        private MonPropertyRow CreatePasswordEditor(MonPropertyPageViewModel bound,
            MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };
            var input = new MonPropertyViewerPasswordEditorViewModel<IMonRemoteStoreProvider>
            {
                Label = Resources.Text_ButtonSetSecret
            };
            input.SetBound(bound);
            // Changes to Password are observed on IMonRemoteStoreProvider, but the value is read
            // and written through IMonCommonSecurityPlugin, which the provider must also
            // implement.
            var inputAccessor =
                new MonInputPropertyAccessor<IMonRemoteStoreProvider, string>(
                    x => x.WhenAnyValue(y => y.Password).Select(u =>
                    {
                        return Unit.Default;
                    }), 
                    x => ((IMonCommonSecurityPlugin)x).Password,
                    (provider, password) => ((IMonCommonSecurityPlugin)provider).Password = password);
            input.Initialize(inputAccessor);
            row.Add(input);
            return row;
        }

        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // A page titled exactly "Message" (a case-sensitive match) gets the wide layout, which
            // gives the script editor the full width. Every other page uses block markup.
            if (page.Title == "Message")
            {
                MonMarkupUtils.CreateWideMarkup(page);
            }
            else
            {
                MonMarkupUtils.CreatedBlocksMarkup(page);
            }
        }

        /// <summary>
        /// Builds a labelled row with an SSL editor for the remote provider's custom CA certificate
        /// bundle.
        /// </summary>
        private IEnumerable<IMonPropertyViewerControlViewModel<MonPropertyViewerControlModel>>
            CreateCustomCaCertificateEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            var row = new MonPropertyRow()
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property)
            };
            var input = new MonPropertyViewerSslViewModel<IMonRemoteStoreProvider>(false);
            input.SetBound(bound);
            // The value is a MonX509Bundle, read and written through IMonCommonSecurityPlugin,
            // while changes are observed on IMonRemoteStoreProvider.
            var inputAccessor =
                new MonInputPropertyAccessor<IMonRemoteStoreProvider, MonX509Bundle>(
                    x => x.WhenAnyValue(y => y.CustomCaCertificate).Select(u =>
                    {
                        return Unit.Default;
                    }), x => ((IMonCommonSecurityPlugin)x).CustomCaCertificate, (pvd, value) =>
                        ((IMonCommonSecurityPlugin)pvd).CustomCaCertificate = value);
            input.Initialize(inputAccessor);
            row.Add(input);
            return row;
        }

        #endregion
    }
}
