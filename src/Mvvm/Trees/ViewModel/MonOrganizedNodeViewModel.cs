/*
 * Abstract tree-node view model whose children, creation, copy, cut-paste, deletion and node
 * listing are all handled by an adapter built from the node's model during initialization.
 * InitializeCore creates that adapter first and then builds the node's commands. The properties
 * command is always created. The group-action and CSV import/export commands exist only when their
 * Allow flags are true, and the context menu shows items for the same flags. Search runs over the
 * children first, then sets this node's own visibility and expansion from the bound document's
 * search text, using hooks that subclasses override.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Adapters;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Menu.ViewModel;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Trees.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.ObjectModel.Collections;
using Briretec.Mos.Core.Tags;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using MonAlphanumericExpressionTuple =
   System.ValueTuple<Briretec.Mos.Core.ObjectModel.MonTextId, Briretec.Mos.Core.Utils.MonAlphanumericExpression>;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.ObjectProperties.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;

namespace Briretec.Mos.Administrator.Mvvm.Trees.ViewModel
{
   public abstract class MonOrganizedNodeViewModel<
      TBoundViewModel,
      TChildItemViewModel,
      TModel,
      TItemModel,
      TModelAdapter> :
      MonTrackedTreeItemViewModel<TBoundViewModel, TChildItemViewModel, TModel, TItemModel>,
      IMonGroupActionTreeItemViewModel<IMonViewModelBase, TModel>,
      IMonKnownBoundViewModel<IMonViewModelBase>,
      IMonCsvTreeItemViewModel<IMonViewModelBase, TModel>
      where TBoundViewModel : IMonViewModelBase
      where TChildItemViewModel : IMonKnownViewModel<TItemModel>, IMonTreeItemViewModel<IMonViewModelBase, TItemModel>
      where TModel : IMonSummaryTrackingObject, IMonTextIdObject, IMonHierarchicalNode<TItemModel>
      where TItemModel : IMonSummaryTrackingObject, IMonTextIdObject
      where TModelAdapter : IMonOrganizedNodeAdapter<TItemModel, IMonTextIdObject>
   {
      /// <summary>
      /// Static fields in a generic class exist once per constructed type, so every node with the
      /// same type arguments shares the icon computed for the first initialized instance.
      /// </summary>
      private static object _icon;

      /// <summary>
      /// True only while the document's search text is non-blank; Search sets it and the setter
      /// raises change notification.
      /// </summary>
      private bool _isSearchEnabled;

      private ICommand _groupActionCommand;

      private ICommand _importCsvCommand;
      private ICommand _exportCsvCommand;

      private ICommand _showPropertiesCommand;

      private TModelAdapter _adapter;

      /// <summary>
      /// Found on the first Search call and cached, so later searches skip the bound lookup.
      /// </summary>
      private IMonContextDocumentViewModel<IMonTrackingObject> _document;

      protected abstract TModelAdapter CreateModelAdapter(TModel model);

      protected abstract object GetNodeIcon(TModel model);

      protected abstract string GetNodeTitle(TModel model);

      protected abstract IMonEditorTemplateViewModel MakeGroupActionViewModel();

      public abstract bool AllowGroupAction { get; }

      protected abstract Task ImportCsvHandlerCore(string filePath);

      public abstract bool AllowCsvImport { get; }

      protected abstract string GenerateExportingCsv();

      public abstract bool AllowCsvExport { get; }

      protected MonOrganizedNodeViewModel(
         TBoundViewModel bound,
         IMonTreeItemViewModelBase parent)
         : base(bound, parent)
      {
      }

      /// <summary>
      /// The optional commands stay null when their Allow flag was false at initialization, hence
      /// the null-conditional disposal.
      /// </summary>
      protected override void DisposeMembers()
      {
         base.DisposeMembers();

         GroupActionCommand?.DisposeCommand();
         ImportCsvCommand?.DisposeCommand();
         ExportCsvCommand?.DisposeCommand();
         ShowPropertiesCommand?.DisposeCommand();
      }

      protected override void InitializeCore(TModel model)
      {
         // The adapter is assigned before anything else, so GetChildItems and the Resolve methods,
         // which all read _adapter, find it even if the base initialization calls them.
         this._adapter = this.CreateModelAdapter(model);

         // The can-execute observable is built once from the model passed here, so it does not
         // change if the model changes later.
         this.ShowPropertiesCommand = ReactiveCommand.CreateFromTask<object>(
            async p => await this.ShowPropertiesHandler(p),
            this.ShowPropertiesCanExecute(model));

         base.InitializeCore(model);

         this.Title = this.GetNodeTitle(model);

         // Only the first instance of this constructed type calls GetNodeIcon; later instances
         // reuse the cached value even if their model would give a different icon.
         if (_icon == null)
         {
            _icon = this.GetNodeIcon(model);
         }

         this.Icon = _icon;

         // The Allow flags are read once here, so a flag that becomes true later leaves its
         // command null.
         if (this.AllowGroupAction)
         {
            this.GroupActionCommand = ReactiveCommand.CreateFromTask(
               async () => await this.GroupActionHandler(),
               this.GroupActionCanExecute());
         }

         if (this.AllowCsvImport)
         {
            this.ImportCsvCommand = ReactiveCommand.CreateFromTask(
               async () => await this.ImportCsvHandler(),
               this.ImportCsvCanExecute());
         }

         if (this.AllowCsvExport)
         {
            this.ExportCsvCommand = ReactiveCommand.CreateFromTask(
               async () => await this.ExportCsvHandler(),
               this.ExportCsvCanExecute());
         }
      }

      protected override IList<TItemModel> GetChildItems(TModel nodeModel)
      {
         // ToList takes a snapshot of the adapter's nodes at the moment of the call.
         return this._adapter.GetNodes().ToList();
      }

      protected override void FillMenuItems(IList<MonMenuItemViewModel> menuItems)
      {
         base.FillMenuItems(menuItems);

         // A separator titled "-" is added only when at least one optional item follows it; the
         // Properties item is always added last.
         if (this.AllowCsvImport ||
             this.AllowCsvExport ||
             this.AllowGroupAction)
         {
            menuItems.Add(new MonMenuItemViewModel {Title = "-"});
         }

         if (this.AllowCsvImport)
         {
            menuItems.Add(
               new MonMenuItemViewModel {Title = Resources.Text_Button_ImportCsv, Command = this.ImportCsvCommand});
         }

         if (this.AllowCsvExport)
         {
            menuItems.Add(
               new MonMenuItemViewModel {Title = Resources.Text_Button_ExportCsv, Command = this.ExportCsvCommand});
         }

         if (this.AllowGroupAction)
         {
            menuItems.Add(new MonMenuItemViewModel
               {Title = Resources.Text_Button_GroupAction, Command = this.GroupActionCommand});
         }

         menuItems.Add(new MonMenuItemViewModel
            {Title = Resources.Text_Button_Properties, Command = this.ShowPropertiesCommand});
      }

      /// <summary>
      /// The default ignores p and always uses the display name of MonTagGroup; overrides can
      /// choose a template per requested type.
      /// </summary>
      protected virtual string GetNewItemNameTemplate(object p)
      {
         return typeof(MonTagGroup).GetDisplayName(true);
      }

      /// <summary>
      /// The new node gets the name template with the first free number; the command parameter
      /// (a type, or none for a group) goes to the adapter, which may create nothing.
      /// </summary>
      protected override Task<MonResolveNewItemResult<TItemModel>> ResolveCreateTreeItem(object p)
      {
         var template = this.GetNewItemNameTemplate(p);
         // With the template "Group", string concatenation gives the candidate "Group1", paired
         // with its alphanumeric expression for the uniqueness check.
         var wanted = new MonAlphanumericExpressionTuple[]
            {(new MonTextId(template + 1), MonAlphanumericExpression.GenerateFromString(template + 1))};
         // Existing child identities and the adapter's ContainsId both feed the uniqueness check;
         // only one name is requested, so element 0 is the result.
         var newId = MonMosUtils.EnsureNamesUniqueness(this.GetNodeIdentities(), wanted, this._adapter.ContainsId, true)[0];
         var node = this._adapter.CreateNode(newId, p);

         // The second argument is true exactly when the adapter returned null, i.e. nothing was
         // created.
         return Task.FromResult(new MonResolveNewItemResult<TItemModel>(node, node == null));
      }

      /// <summary>
      /// The copies keep the names of their sources, made unique among the children.
      /// </summary>
      protected override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCopy(
         MonClipboardData<MonStrongPath, MonContextTreeClipboardModel> clipboard)
      {
         // Each target path joins the clipboard's container path with the tail of a copied item's
         // path.
         var paths = clipboard.Data.Select(x => clipboard.ContainerPath.Concat(x.Tail)).ToArray();
         // Candidate names come from the last id of each tail. Both arrays are built from
         // clipboard.Data in the same order, so CopyNodes receives names and paths position by
         // position.
         var wanted = clipboard.Data.Select(x => x.Tail.LastId<MonTextId>())
            .Select(x => (x, MonAlphanumericExpression.GenerateFromString(x.Text))).ToArray();
         var newIds = MonMosUtils.EnsureNamesUniqueness(this.GetNodeIdentities(), wanted, this._adapter.ContainsId, true);

         return Task.FromResult(new MonResolvePasteItemsResult<TItemModel>(this._adapter.CopyNodes(newIds, paths)));
      }

      private IEnumerable<MonAlphanumericExpressionTuple> GetNodeIdentities()
      {
         // The query is lazy and reads the adapter's current nodes each time it is enumerated.
         return this._adapter.GetNodes().Select(x => (x.ID, x.AlphanumericId));
      }

      protected override Task<MonResolveDeleteItemsResult<TChildItemViewModel>> ResolveDeleteTreeItem(
         TChildItemViewModel treeItem)
      {
         // The adapter removes the model; the result always reports exactly the one requested item
         // with a false flag.
         this._adapter.DeleteNode(treeItem.Model);

         return Task.FromResult(new MonResolveDeleteItemsResult<TChildItemViewModel>(
            new[] {treeItem}, false));
      }

      protected override Task<MonResolvePasteItemsResult<TItemModel>> ResolvePasteAfterCutCore(
         TItemModel sourceNode,
         IDictionary<string, object> bag)
      {
         // A move the adapter refuses turns into the Cancel result instead of a paste result.
         if (this._adapter.MoveNode(sourceNode))
         {
            return Task.FromResult(new MonResolvePasteItemsResult<TItemModel>(
               new[] {sourceNode}, false));
         }

         return Task.FromResult(MonResolvePasteItemsResult<TItemModel>.Cancel);
      }

      protected override string GetCurrentItemId(TModel model)
      {
         return model.ID.Text;
      }

      /// <summary>
      /// Renaming replaces the whole ID object rather than editing its text.
      /// </summary>
      protected override void SetNewItemId(TModel model, string newName)
      {
         model.ID = new MonTextId(newName);
      }

      public bool IsSearchEnabled
      {
         get => this._isSearchEnabled;
         private set => this.RaiseAndSetIfChanged(ref this._isSearchEnabled, value);
      }

      /// <summary>
      /// Runs when the search text is blank; the default does nothing.
      /// </summary>
      protected virtual void ResetSearch()
      {
      }

      /// <summary>
      /// Subclasses decide visibility for a non-blank search; the default keeps the node visible.
      /// </summary>
      protected virtual void RefreshSearch(string searchText, out bool isVisibleNode)
      {
         isVisibleNode = true;
      }

      public override void Search()
      {
         // Children are searched before this node, so a RefreshSearch override can see their
         // updated state.
         foreach (var item in this.SourceItems)
         {
            item.Search();
         }

         if (this._document == null)
         {
            this._document = this.FindBound<IMonContextDocumentViewModel<IMonTrackingObject>>();
         }

         var searchText = this._document.SearchText;

         // Blank or whitespace-only text clears filtering: the node is shown again, search is
         // disabled and ResetSearch runs, and the method returns before RefreshSearch.
         if (String.IsNullOrWhiteSpace(searchText))
         {
            this.IsVisible = true;
            this.IsSearchEnabled = false;

            this.ResetSearch();

            return;
         }

         this.IsSearchEnabled = true;

         this.RefreshSearch(searchText, out var isVisibleNode);

         this.IsVisible = isVisibleNode;
         // A node that matches is expanded so its matching children can be seen; a hidden node
         // keeps its expansion state.
         if (this.IsVisible)
         {
            this.IsExpanded = true;
         }
      }

      /// <summary>
      /// Explicit interface implementation that forwards to the typed KnownBound of the base class.
      /// </summary>
      IMonViewModelBase IMonKnownBoundViewModel<IMonViewModelBase>.KnownBound => this.KnownBound;

      private async Task ShowPropertiesHandler(object p)
      {
         // The using declaration disposes the properties view model once the interaction's await
         // completes or throws.
         using var viewModel = new MonObjectPropertiesViewModel();
         viewModel.Initialize(this.Model);

         await MonInteractions.ShowObjectProperties.Handle(viewModel);
      }

      private IObservable<bool> ShowPropertiesCanExecute(TModel model)
      {
         // A constant observable: the command is disabled for models that implement IMonManager
         // and enabled for all others.
         return Observable.Return(!(model is IMonManager));
      }

      protected TModelAdapter Adapter => this._adapter;

      public ICommand ShowPropertiesCommand
      {
         get => this._showPropertiesCommand;
         set => this.RaiseAndSetIfChanged(ref this._showPropertiesCommand, value);
      }

      private async Task GroupActionHandler()
      {
         // The subclass supplies the editor content; it is disposed when the window interaction
         // finishes.
         using var viewModel = this.MakeGroupActionViewModel();
         viewModel.Title = Resources.Text_Window_GroupActionSettings;

         await MonInteractions.ShowEditorTemplateWindow.Handle(
            new MonTemplateWindowOptions(
               viewModel,
               520, 600,
               500, 590));
      }

      /// <summary>
      /// Always enabled; the command exists at all only when AllowGroupAction is true.
      /// </summary>
      protected IObservable<bool> GroupActionCanExecute()
      {
         return Observable.Return(true);
      }

      public ICommand GroupActionCommand
      {
         get => this._groupActionCommand;
         private set => this.RaiseAndSetIfChanged(ref this._groupActionCommand, value);
      }

      private async Task ImportCsvHandler()
      {
         var fileDialog = new MonOpenSaveDialogViewModel
         {
            Filters = MonAdminUtils.GetCsvFileFilter(),
            Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile,
            AllowMultiple = false
         };
         var fileDialogResult = await MonInteractions.ShowOpenSaveDialog.Handle(fileDialog);

         // Only an OK result leads to import; single selection is set above, so the first file
         // name is the chosen file.
         if (fileDialogResult == MonMessageBoxResult.OK)
         {
            await this.ImportCsvHandlerCore(fileDialog.FileNames[0]);
         }
      }

      private IObservable<bool> ImportCsvCanExecute()
      {
         return Observable.Return(true);
      }

      public ICommand ImportCsvCommand
      {
         get => this._importCsvCommand;
         private set => this.RaiseAndSetIfChanged(ref this._importCsvCommand, value);
      }

      private async Task ExportCsvHandler()
      {
         // The suggested file name is derived from this node's ID text.
         var fileDialog = new MonOpenSaveDialogViewModel
         {
            InitialFileName = MonAdminUtils.GetDefaultFileName(this.Model.ID.Text),
            Filters = MonAdminUtils.GetCsvFileFilter(),
            Mode = MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SaveFile
         };
         if (await MonInteractions.ShowOpenSaveDialog.Handle(fileDialog)
             == MonMessageBoxResult.OK)
         {
            // Failures in both CSV generation and the file write are caught and shown as an error
            // message with the exception text; the exception is not rethrown.
            try
            {
               var text = this.GenerateExportingCsv();
               await File.WriteAllTextAsync(fileDialog.FileNames[0], text);
            }
            catch (Exception ex)
            {
               await MonInteractions.ShowMessageBox.Handle(
                  MonMessageBoxViewModel.Show(
                     String.Format(Resources.Error_AnErrorOccurredWhileTryingToSaveAFileToDisk, ex.Message),
                     MonBrandingUtils.FULL_APPLICATION_NAME,
                     MonMessageBoxButton.OK,
                     MonMessageBoxImage.Error));
            }
         }
      }

      private IObservable<bool> ExportCsvCanExecute()
      {
         // Always enabled; whether export is offered depends only on AllowCsvExport at
         // initialization.
         return Observable.Return(true);
      }

      public ICommand ExportCsvCommand
      {
         get => this._exportCsvCommand;
         private set => this.RaiseAndSetIfChanged(ref this._exportCsvCommand, value);
      }
   }
}
