/*
 * Maps view models to Avalonia controls: Match accepts any IMonViewModelBase, then Build returns a
 * shared tree document for tags view models, a new MenuItem for menu item view models, and
 * otherwise a text block naming the unmatched type.
 */
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Layout;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.View;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonViewLocator : IDataTemplate
    {

        /// <summary>
        /// Created on the first tags view model and reused for each later one, so they all share
        /// this single control instance.
        /// </summary>
        private MonOrganizedTreeCollectionDocument _organizedTreeCollectionDocument;
        
        /// <inheritdoc />
        public Control Build(object data)
        {
            
            // The full type name appears only in the fallback text.
            var name = data.GetType().FullName;
            
            if (data is MonTagsDocumentViewModel)
            {
                return _organizedTreeCollectionDocument ??= new MonOrganizedTreeCollectionDocument() {HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch};
            }
            
            if (data is MonMenuItemViewModel)
            {
                return new MenuItem();
            }
            
            
            return new TextBlock { Text = "Not Found: " + name };
        }

        /// <inheritdoc />
        public bool Match(object data)
        {
            return data is IMonViewModelBase;

        }
    }
}
