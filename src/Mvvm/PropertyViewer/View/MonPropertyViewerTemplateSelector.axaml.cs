/*
 * Chooses the view for a property viewer document: SSL certificate document view models get the
 * client certificates control, OPC UA alias document view models get the alias control. Match
 * limits the selector to exactly those two kinds, so Build normally sees only them.
 */
using System;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.OpcUa.View;
using Briretec.Mos.Administrator.Mvvm.OpcUa.ViewModel;
using Briretec.Mos.Administrator.Mvvm.SslCertificates.View;
using Briretec.Mos.Administrator.Mvvm.SslCertificates.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.PropertyViewer.View
{
    public class MonPropertyViewerTemplateSelector : IDataTemplate
    {
        public bool Match(object data)
        {
            return data is IMonSslCertificatesDocumentViewModel || data is MonOpcUaAliasesDocumentViewModel;
        }

        public Control Build(object data)
        {
            // Null or any object that is not an IMonViewModelBase skips this branch and ends in
            // the exception below.
            if (data is IMonViewModelBase)
            {
                if (data is IMonSslCertificatesDocumentViewModel)
                {
                    return new MonSslClientCertificatesControl();
                }
                if (data is MonOpcUaAliasesDocumentViewModel)
                {
                    return new MonAliasControl();
                }


                // Reached only when Build is called for a view model that Match would reject; the
                // type name shows which view model has no view.
                return new TextBlock { Text = data.GetType().Name };
            }

            throw new ArgumentOutOfRangeException(nameof(data));
        }
    }
}
