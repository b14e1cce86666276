using System.Collections.Generic;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Scripts;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
    /// <summary>
    /// Modules document: the module list of the script manager, a toolbar button that creates a new
    /// module, and a property panel that follows the current module.
    /// </summary>
    public class MonModulesDocumentViewModel : MonContextCollectionDocumentViewModel<MonModulesCollectionViewModel, MonScriptManager>
    {
        private MonModulePropertyViewerViewModel _propertyViewer;

        protected override MonModulesCollectionViewModel CreateCollectionViewModel()
        {
            return new MonModulesCollectionViewModel(this);
        }

        protected override void InitializeCore(MonScriptManager model)
        {
            base.InitializeCore(model);

            // Built after base initialization, because it follows the Collection made there.
            PropertyViewer = new MonModulePropertyViewerViewModel();
            PropertyViewer.BuildEditors(typeof(MonModule));
            PropertyViewer.Initialize(Collection.WhenAnyValue(x => x.CurrentItem));
        }

        protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
        {
            base.FillToolbar(toolbar);

            var newModule = new MonToolbarButtonViewModel
            {
                Title = Resources.Text_Button_NewModule,
                Icon = MonAdminConstants.IconScripts16,
                ActionIcon = MonAdminConstants.IconAddAction16
            };
            newModule.SetBound(this);
            newModule.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
            toolbar.Add(newModule);
        }

        public MonModulePropertyViewerViewModel PropertyViewer
        {
            get => _propertyViewer;
            private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
        }
    }
}
