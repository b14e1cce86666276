/*
 * Builds the OPC UA manager's property pages. GeneratePageMarkup lays out each page's grid.
 * GeneratePropertyEditor first lets the base class generate a property's rows, then adds headers
 * and custom editors for properties of the manager itself. Every custom editor follows one
 * pattern: create the control, bind it to the page with SetBound, then Initialize it with an
 * accessor made of a change signal, a getter and a setter. The security-policy editors build that
 * accessor from expression trees, because the policy property is known only by its name.
 */
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Client;
using Briretec.Mos.Core.OpcUa;
using Briretec.Mos.Core.Security;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Linq;

namespace Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel
{
    public class MonOpcUaPropertyViewerViewModel : MonPropertyViewerViewModel
    {
        /// <summary>
        /// Pages are matched by their exact title text, so a page whose title differs falls through
        /// to the default block layout.
        /// </summary>
        public override void GeneratePageMarkup(MonPropertyPageViewModel page)
        {
            // The certificate page gets one star row, which takes the remaining height, above two
            // auto-sized rows. It has an auto label column beside a star editor column.
            if(page.Title == "Client Certificates")
            {
                page.Rows.Add(new MonPropertyRowViewModel { Height = GridLength.Star });
                page.Rows.Add(new MonPropertyRowViewModel { Height = GridLength.Auto });
                page.Rows.Add(new MonPropertyRowViewModel { Height = GridLength.Auto });

                page.Columns.Add(new MonPropertyColumnViewModel { Width = GridLength.Auto });
                page.Columns.Add(new MonPropertyColumnViewModel { Width = GridLength.Star });
            }
            else if(page.Title == "Transform" && page.Model.IsSubCategory)
            {
                page.CreateWideMarkup();
            }
            else
            {
                // All other pages use the block layout, including a Transform page that is not a
                // subcategory.
                page.CreatedBlocksMarkup(1, GridLength.Auto, GridLength.Star, 10);
            }
        }

        /// <summary>
        /// Runs once per property, and editorCount is passed to the base unchanged. When the cases
        /// below insert or append rows, the rows list already holds the rows the base created.
        /// </summary>
        public override void GeneratePropertyEditor(MonPropertyPageViewModel bound, MonPropertyViewerObjectInfo model, MonPropertyViewerPropertyInfo property, List<MonPropertyRow> rows, int editorCount)
        {
            base.GeneratePropertyEditor(bound, model, property, rows, editorCount);

            // Only properties of the manager itself get extras. Any other target type keeps just
            // the base editors.
            if(model.TargetType != typeof(MonOpcUaManager))
            {
                return;
            }

            if(property.Descriptor.Name == "TcpPort")
            {
                // Inserting at index 0 puts the endpoint header above the rows the base just
                // created for TcpPort.
                rows.Insert(0, MonStandardEditorBuilderBase.CreateHeaderRow(Resources.Text_OpcUaPropertyViewerViewModel_Endpoint, 2));
            }
            else if(property.Descriptor.Name == "ServerCertificate")
            {
                rows.Add(this.CreateOwnCertificateEditor(bound, property));
            }
            else if(property.Descriptor.Name == "NoneSecurityPolicy")
            {
                // The security policy header is emitted only together with NoneSecurityPolicy, so
                // it heads that row and any policy rows that follow it. This policy gets a
                // checkbox only, while the three below also get a mode combobox.
                rows.Add(MonStandardEditorBuilderBase.CreateHeaderRow(Resources.Text_OpcUaPropertyViewerViewModel_SecurityPolicies, 2));
                rows.Add(this.CreateSecurityPolicyEditor(bound, property, false));
            }
            else if(property.Descriptor.Name == "Basic128Rsa15SecurityPolicy" || property.Descriptor.Name == "Basic256SecurityPolicy" || property.Descriptor.Name == "Basic256Sha256SecurityPolicy")
            {
                rows.Add(this.CreateSecurityPolicyEditor(bound, property, true));
            }
            else if(property.Descriptor.Name == "Certificates")
            {
                rows.Add(this.CreateCertificateCollectionEditor(bound));
            }
            else if(property.Descriptor.Name == "Aliases")
            {
                rows.Add(this.CreateAliasCollectionEditor(bound));
            }
        }

        /// <summary>
        /// Produces a label followed by an SSL certificate editor that reads and writes
        /// ServerCertificate on the manager. The change signal maps each ServerCertificate value to
        /// Unit, so the editor only learns that the value changed and then reads it through the
        /// getter.
        /// </summary>
        private MonPropertyRow CreateOwnCertificateEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property)
        {
            MonPropertyRow result = new MonPropertyRow
            {
                MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, property),
            };

            MonPropertyViewerSslViewModel<MonOpcUaManager> x509 = new MonPropertyViewerSslViewModel<MonOpcUaManager>(true);
            x509.SetBound(bound);
            
            MonInputPropertyAccessor<MonOpcUaManager, MonX509Bundle> accessor = new MonInputPropertyAccessor<MonOpcUaManager, MonX509Bundle>(
                    manager =>
                        manager.WhenAnyValue(y => y.ServerCertificate)
                               .Select(u => Unit.Default),
                    manager => manager.ServerCertificate,
                    (manager, value) =>
                    {
                        manager.ServerCertificate = value;
                    });

            x509.Initialize(accessor);
            result.Add(x509);
            return result;
        }

        /// <summary>
        /// Builds a checkbox for the policy's IsEnabled flag and, when showCombobox is set, a
        /// combobox for its Mode. Otherwise an empty label fills the second cell, so the row still
        /// has two cells. For the property Basic256SecurityPolicy, the trees below stand for input
        /// =&gt; input.Basic256SecurityPolicy.IsEnabled and (input, value) =&gt;
        /// input.Basic256SecurityPolicy.IsEnabled = value.
        /// </summary>
        private MonPropertyRow CreateSecurityPolicyEditor(MonPropertyPageViewModel bound, MonPropertyViewerPropertyInfo property, bool showCombobox)
        {
            MonPropertyRow result = new MonPropertyRow();

            String name = property.Descriptor.Name;

            MonPropertyViewerCheckboxViewModel<MonOpcUaManager> checkbox = new MonPropertyViewerCheckboxViewModel<MonOpcUaManager>
            {
                Label = property.GetDisplayName(),
            };

            checkbox.SetBound(bound);

            // Expression trees are needed because WhenAnyValue takes an expression and the
            // property name is only a string here. Expression.Property throws if the manager has
            // no property of that name.
            var input = Expression.Parameter(typeof(MonOpcUaManager), "input");

            var propAccessor = Expression.Property(input, name);

            var valueParam = Expression.Parameter(typeof(Boolean), "value");

            var propAccessorName = Expression.Property(propAccessor, "IsEnabled");

            var isEnabledGetterLambda = Expression.Lambda<Func<MonOpcUaManager, Boolean>>(propAccessorName, input);

            // Expression.Assign requires IsEnabled to be writable, and building the setter throws
            // otherwise.
            var isEnabledSetterLambda = Expression.Lambda<Action<MonOpcUaManager, Boolean>>(
               Expression.Assign(propAccessorName, valueParam),
               input,
               valueParam);

            // The getter and setter compile their lambda on every call. The change signal reuses
            // the same tree.
            MonInputPropertyAccessor<MonOpcUaManager, bool> accessor = new MonInputPropertyAccessor<MonOpcUaManager, Boolean>(
                    manager =>
                        manager.WhenAnyValue(isEnabledGetterLambda)
                               .Select(y => Unit.Default),
                    manager => isEnabledGetterLambda.Compile().Invoke(manager),
                    (manager, val) => isEnabledSetterLambda.Compile().Invoke(manager, val));

            checkbox.Initialize(accessor);
            result.Add(checkbox);

            if(showCombobox)
            {
                var valueParam2 = Expression.Parameter(typeof(MonOpcUaSecurityPolicyMode), "value");
                var propAccessorMode = Expression.Property(propAccessor, "Mode");

                var propModeGetterLambda = Expression.Lambda<Func<MonOpcUaManager, MonOpcUaSecurityPolicyMode>>(propAccessorMode, input);

                var propModeSetterLambda = Expression.Lambda<Action<MonOpcUaManager, MonOpcUaSecurityPolicyMode>>(
                   Expression.Assign(propAccessorMode, valueParam2),
                   input,
                   valueParam2);

                // The shared item source must already hold entries for the mode enum. Without them
                // no combobox can be built, and the method throws.
                if(!MonStandardEditorBuilderBase.ItemsSource.TryGetValue(typeof(MonOpcUaSecurityPolicyMode), out List<MonComboBoxItemViewModel> items))
                {
                    throw new System.InvalidOperationException("Failed to find source items for MonOpcUaSecurityPolicyMode");
                }

                MonPropertyViewerEnumComboBoxViewModel<MonOpcUaManager> combobox = new MonPropertyViewerEnumComboBoxViewModel<MonOpcUaManager>(items);

                combobox.SetBound(bound);

                // The combobox works on Enum, so the getter boxes the mode and the setter casts
                // the chosen value back to MonOpcUaSecurityPolicyMode.
                MonInputPropertyAccessor<MonOpcUaManager, Enum> accessormode = new MonInputPropertyAccessor<MonOpcUaManager, Enum>(
                        manager =>
                            manager.WhenAnyValue(propModeGetterLambda)
                                   .Select(y => Unit.Default),
                        manager => (Enum)propModeGetterLambda.Compile().Invoke(manager),
                        (manager, val) => propModeSetterLambda.Compile().Invoke(manager, (MonOpcUaSecurityPolicyMode)val));

                combobox.Initialize(accessormode);
                result.Add(combobox);
            }
            else
            {
                result.Add(MonStandardEditorBuilderBase.CreateDisplayTextLabel(bound, string.Empty));
            }

            return result;
        }

        /// <summary>
        /// Wraps the certificate list page in a presenter that spans both grid columns. The
        /// presenter's control model is constructed with null.
        /// </summary>
        private MonPropertyRow CreateCertificateCollectionEditor(MonPropertyPageViewModel bound)
        {
            MonPropertyViewerControlModel certificateModel = new MonPropertyViewerControlModel(null);

            MonOpcUaPropertyViewerCertificatesPresenterViewModel certificatePresenter = new MonOpcUaPropertyViewerCertificatesPresenterViewModel();
            certificatePresenter.SetBound(bound);

            certificatePresenter.Initialize(certificateModel);
            certificatePresenter.GridColumnSpan = 2;

            return new MonPropertyRow(certificatePresenter);
        }

        /// <summary>
        /// Same as the certificate editor, but for the alias list page.
        /// </summary>
        private MonPropertyRow CreateAliasCollectionEditor(MonPropertyPageViewModel bound)
        {
            MonPropertyViewerControlModel aliasModel = new MonPropertyViewerControlModel(null);

            MonOpcUaPropertyViewerAliasPresenterViewModel aliasPresenter = new MonOpcUaPropertyViewerAliasPresenterViewModel();
            aliasPresenter.SetBound(bound);

            aliasPresenter.Initialize(aliasModel);
            aliasPresenter.GridColumnSpan = 2;

            return new MonPropertyRow(aliasPresenter);
        }
    }
}
