using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Client;
using Briretec.Mos.Core.Scripts;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel
{
    /// <summary>
    /// Scripts document: a container of the expressions document and the modules document, shown
    /// as the two tabs of MonScriptControl, both over the same script manager.
    /// </summary>
    public class MonScriptsDocumentViewModel : MonContextDocumentViewModel<MonScriptManager>
    {
        #region Fields

        private MonExpressionsDocumentViewModel _expressionsDocument;
        private MonModulesDocumentViewModel _modulesDocument;

        #endregion

        #region Overrides

        /// <summary>
        /// The children are bound to the workspace, as the monitoring of the expressions requires,
        /// and get this document's module type, which their own initialization requires.
        /// </summary>
        protected override void InitializeCore(MonScriptManager model)
        {
            base.InitializeCore(model);

            var expressions = new MonExpressionsDocumentViewModel();
            expressions.SetBound(KnownBound);
            expressions.SetModuleType(ModuleType);
            expressions.Initialize(model);
            ExpressionsDocument = expressions;

            var modules = new MonModulesDocumentViewModel();
            modules.SetBound(KnownBound);
            modules.SetModuleType(ModuleType);
            modules.Initialize(model);
            ModulesDocument = modules;
        }

        /// <summary>
        /// A data load reaches both children; before initialization there are none to reload.
        /// </summary>
        public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
        {
            ExpressionsDocument?.DataLoadHandler(args);
            ModulesDocument?.DataLoadHandler(args);
        }

        public override void Dispose()
        {
            base.Dispose();

            ExpressionsDocument?.Dispose();
            ModulesDocument?.Dispose();
        }

        #endregion

        #region Properties

        public MonExpressionsDocumentViewModel ExpressionsDocument
        {
            get => _expressionsDocument;
            private set => this.RaiseAndSetIfChanged(ref _expressionsDocument, value);
        }

        public MonModulesDocumentViewModel ModulesDocument
        {
            get => _modulesDocument;
            private set => this.RaiseAndSetIfChanged(ref _modulesDocument, value);
        }

        #endregion
    }
}
