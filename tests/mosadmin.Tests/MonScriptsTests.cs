/*
 * Exercises the Scripts document against the shared test server. Each test first calls
 * OpenWithExpressionAsync, which opens a new workspace and leaves one new expression current. The
 * tests then drive view models and commands directly rather than through controls. Dialogs and
 * message boxes are answered by handlers registered on MonInteractions; the handlers live for one
 * test and are disposed through using. Dispatcher.UIThread.RunJobs flushes work that was posted to
 * the UI thread before assertions read the model. Results that arrive later are awaited by polling
 * with short delays.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Scripts.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Triggers.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Scripts;
using Briretec.Mos.Core.Utils;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J40-J44: the Scripts document (expressions, triggers, arguments, modules, CSV, group action,
    /// Go Online) against the stand-in server.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonScriptsTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// Supplied by xUnit through IClassFixture, so every test of this class connects to the
        /// same server instance.
        /// </summary>
        private readonly MonTestServer _server;

        public MonScriptsTests(MonTestServer server) => _server = server;

        #region Helpers

        /// <summary>
        /// Opens the Scripts document, selects the root "Expressions" as a click on it does and
        /// adds one expression with the New Expression command; the new row is current.
        /// </summary>
        private async Task<(MonScriptsDocumentViewModel Scripts, MonRootExpressionGroupItemViewModel Root, MonExpression Expression)> OpenWithExpressionAsync()
        {
            // Opens a new workspace on every call; the view models of one call are not reused by
            // the next.
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            // ShowDocumentCommand is cast to its concrete ReactiveCommand type so it can be
            // awaited; the uint it returns is ignored.
            await ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.Scripts);
            var scripts = workspace.ScriptsDocument;
            // Runs the jobs queued by showing the document, so the expression tree has items
            // before the first one is read.
            Dispatcher.UIThread.RunJobs();
            // The first tree item must be the root expression group; the cast fails the test if
            // another item comes first.
            var root = (MonRootExpressionGroupItemViewModel)scripts.ExpressionsDocument.ObjectTree.Items.First();
            // Both the item flag and the tree's selection are set, so the root is selected the
            // same way in the item and in the tree before its New command runs.
            root.IsSelected = true;
            scripts.ExpressionsDocument.ObjectTree.SelectItem(root);
            // Run asserts CanExecute first, so a command that is disabled at this point fails the
            // helper instead of adding nothing.
            await Run(root.Collection.CreateItemCommand);
            Dispatcher.UIThread.RunJobs();
            // The new expression is read as the last one in the model. The expression tests below
            // expect it to be named Expression1.
            return (scripts, root, scripts.Model.Expressions.Last());
        }

        /// <summary>Runs a command that takes a parameter (the collections' New command).</summary>
        private static async Task Run(ICommand command, object parameter = null)
        {
            // Checked before executing, so a disabled command shows up as a failed assertion at
            // this spot.
            Assert.True(command.CanExecute(parameter));
            // The cast only succeeds for a ReactiveCommand<object, Unit>. ToTask waits for the
            // command's observable to complete, so an exception from the command surfaces in the
            // test.
            await ((ReactiveCommand<object, Unit>)command).Execute(parameter).ToTask();
        }

        /// <summary>The first editor of type T on the named page of the expression property viewer.</summary>
        private static T Editor<T>(MonScriptsDocumentViewModel scripts, string page) =>
            scripts.ExpressionsDocument.PropertyViewer.Pages.First(x => x.Title == page).Editors.OfType<T>().First();

        #endregion

        /// <summary>
        /// Sets the code through the code editor, adds a group with the root's tree command, and
        /// types a search text that matches nothing. It then checks that the expression row is
        /// hidden.
        /// </summary>
        [AvaloniaFact]
        public async Task Expressions_NewGroupNewExpressionCodeAndSearch()
        {
            var (scripts, root, expression) = await OpenWithExpressionAsync();
            Editor<MonPropertyViewerCodeEditorViewModel<MonExpression>>(scripts, "Code").Value = "return 1 + 2;";
            await Run(root.CreateTreeItemCommand);
            scripts.ExpressionsDocument.Toolbar.OfType<IMonToolbarTextFieldViewModel>().Single().Text = "nothing like it";
            // SearchText follows the toolbar text only after a delay. The loop polls up to 40
            // times at 50 ms, about 2 s, and moves on even if the text never arrived; the last
            // assertion then fails.
            for (int i = 0; i < 40 && scripts.ExpressionsDocument.SearchText == null; i++)
                await Task.Delay(50);
            // Applies the filter work queued on the UI thread before IsHiddenInSearchResult is
            // read.
            Dispatcher.UIThread.RunJobs();

            // In a new workspace, the first New expression is numbered 1.
            Assert.Equal("Expression1", expression.ID.Text);
            Assert.Equal("return 1 + 2;", expression.Code);
            // The group made by CreateTreeItemCommand must be the only group in the model.
            Assert.Single(scripts.Model.Groups);
            Assert.True(root.Collection.SourceItems.Single().IsHiddenInSearchResult);
        }

        /// <summary>
        /// Adds one trigger of each type. The data trigger's source comes from the tree dialog,
        /// whose handler preselects the tag.
        /// </summary>
        [AvaloniaFact]
        public async Task Triggers_AddPeriodicAndDataTrigger_NamesStayUnique()
        {
            var (scripts, _, expression) = await OpenWithExpressionAsync();
            // The tag is created directly in the model, so the selection dialog has an object to
            // pick for the data trigger.
            var tag = scripts.Model.Context.TagManager.CreateTag(new MonTextId("Speed"));
            var triggers = Editor<MonTriggerPropertyList>(scripts, "Triggers");
            // The handler stands in for the tree dialog: it presets the tag's object path as the
            // selection and answers Ok, as if the tag had been picked.
            using var selector = MonInteractions.ShowSingleSelectionTreeDialog.RegisterHandler(x =>
            {
                x.Input.SetDefaultSelection(MonPathUtils.GetObjectPath(tag));
                x.SetOutput(MonEditorDialogResult.Ok);
            });

            // The trigger type is the New command's parameter. Names are handed out in order of
            // creation, trig1 then trig2, without repeats.
            await Run(triggers.Collection.CreateItemCommand, typeof(MonPeriodicTrigger));
            await Run(triggers.Collection.CreateItemCommand, typeof(MonDataTrigger));

            Assert.Equal(new[] { "trig1", "trig2" }, expression.Triggers.Select(x => x.ID.Text));
            // Nothing here sets the Period, so 1000 is the value a new periodic trigger gets from
            // the New command.
            Assert.Equal(1000, ((MonPeriodicTrigger)expression.Triggers.First()).Period);
            Assert.Same(tag, ((MonDataTrigger)expression.Triggers.Last()).Source);
        }

        [AvaloniaFact]
        public async Task Triggers_DataSourceTypedToUnknownTag_ShowsErrorAndKeepsSource()
        {
            var (scripts, _, expression) = await OpenWithExpressionAsync();
            var tag = scripts.Model.Context.TagManager.CreateTag(new MonTextId("Level"));
            // The trigger is added on the model without the dialog, so only the source field is
            // under test.
            expression.AddDataTrigger(new MonTextId("trig1"), tag);
            var triggers = Editor<MonTriggerPropertyList>(scripts, "Triggers");
            // Making the trigger current fills the list's own page with its editors once the UI
            // jobs have run.
            triggers.Collection.CurrentItem = triggers.Collection.SourceItems.First();
            Dispatcher.UIThread.RunJobs();
            var source = triggers.Page.Editors.OfType<MonPropertyViewerTextFieldViewModel<MonDataTrigger>>().First();

            // No tag has this name, so the editor must report an error, and the trigger must still
            // point at the original tag.
            source.Value = "NoSuchTag";

            Assert.True(source.HasErrors);
            Assert.Same(tag, ((MonDataTrigger)expression.Triggers.Single()).Source);
        }

        [AvaloniaFact]
        public async Task Triggers_AddDataCancelled_AddsNothing()
        {
            var (scripts, _, expression) = await OpenWithExpressionAsync();
            var triggers = Editor<MonTriggerPropertyList>(scripts, "Triggers");
            // Answering Cancel means the New command must leave the trigger list unchanged.
            using var selector = MonInteractions.ShowSingleSelectionTreeDialog.RegisterHandler(x => x.SetOutput(MonEditorDialogResult.Cancel));

            await Run(triggers.Collection.CreateItemCommand, typeof(MonDataTrigger));

            Assert.Empty(expression.Triggers);
        }

        [AvaloniaFact]
        public async Task Arguments_AddUniqueNamesEditAndDelete()
        {
            var (scripts, _, expression) = await OpenWithExpressionAsync();
            // Input and output arguments use the same property list type and are told apart only
            // by page title.
            var inputs = Editor<MonPropertyListViewModel<IMonCollectionViewModelBase>>(scripts, "Input Arguments");
            var outputs = Editor<MonPropertyListViewModel<IMonCollectionViewModelBase>>(scripts, "Output Arguments");

            // Two inputs are added so the second can be renamed to the first one's name.
            await Run(inputs.Collection.CreateItemCommand);
            await Run(inputs.Collection.CreateItemCommand);
            // SourceItems is reached through dynamic. Enumerable.Last is called as a static method
            // because extension method syntax does not bind on a dynamic value.
            inputs.Collection.CurrentItem = Enumerable.Last(((dynamic)inputs.Collection).SourceItems);
            Dispatcher.UIThread.RunJobs();
            var inputName = inputs.Page.Editors.OfType<MonPropertyViewerTextFieldViewModel<IMonUniqueObject<MonTextId>>>().First();
            // input1 already belongs to the first argument, so the edit must be refused and
            // HasErrors set.
            inputName.Value = "input1";
            Assert.True(inputName.HasErrors);
            // Deletes the current argument, the second one, so only the first, input1, remains.
            await MonTestUtils.Execute(inputs.Collection.DeleteItemsCommand);
            await Run(outputs.Collection.CreateItemCommand);
            outputs.Collection.CurrentItem = Enumerable.Last(((dynamic)outputs.Collection).SourceItems);
            Dispatcher.UIThread.RunJobs();
            // result is not used by any other argument, so the output's new name is accepted.
            outputs.Page.Editors.OfType<MonPropertyViewerTextFieldViewModel<IMonUniqueObject<MonTextId>>>().First().Value = "result";

            Assert.Equal(new[] { "input1" }, expression.InputArguments.Select(x => x.ID.Text));
            Assert.Equal(new[] { "result" }, expression.OutputArguments.Select(x => x.ID.Text));
        }

        [AvaloniaFact]
        public async Task Modules_NewCopyPasteAndInclude()
        {
            var (scripts, _, expression) = await OpenWithExpressionAsync();
            var modules = scripts.ModulesDocument.Collection;

            // The New command adds Module1; its code is then set on the model directly.
            await Run(modules.CreateItemCommand);
            scripts.Model.Modules.First().Code = "function twice(x) { return 2 * x; }";
            // Copying and then pasting the current module must give a second module, Module2, with
            // the same code.
            await MonTestUtils.Execute(modules.CopyItemsCommand);
            await MonTestUtils.Execute(modules.PasteItemsCommand);
            // The expression's Modules page lists the modules as references. Selecting the last
            // entry, the pasted Module2, includes it in the expression. Items are reached through
            // dynamic and cast to the item interface.
            var include = Editor<IMonReferenceListViewModel>(scripts, "Modules");
            ((System.Collections.IEnumerable)((dynamic)include).Items).Cast<IMonReferenceListItemViewModel>().Last().IsSelected = true;

            Assert.Equal(new[] { "Module1", "Module2" }, scripts.Model.Modules.Select(x => x.ID.Text));
            Assert.Equal(scripts.Model.Modules.First().Code, scripts.Model.Modules.Last().Code);
            Assert.Equal("Module2", expression.Modules.Single().ModuleId.Text);
        }

        [AvaloniaFact]
        public async Task Modules_CodeEditorFillsStretchingRow_IdRenamesUnlessTaken()
        {
            var (scripts, _, _) = await OpenWithExpressionAsync();
            var modules = scripts.ModulesDocument.Collection;
            await Run(modules.CreateItemCommand);
            await Run(modules.CreateItemCommand);
            // The second module is made current, and after RunJobs the single page holds one code
            // editor and one ID field.
            modules.CurrentItem = modules.SourceItems.Last();
            Dispatcher.UIThread.RunJobs();
            var page = scripts.ModulesDocument.PropertyViewer.Pages.Single();
            var code = page.Editors.OfType<MonPropertyViewerCodeEditorViewModel<MonModule>>().Single();
            var id = page.Editors.OfType<MonPropertyViewerTextFieldViewModel<IMonUniqueObject<MonTextId>>>().Single();

            // The code editor's grid row must be star-sized, so the editor takes the remaining
            // height of the page.
            Assert.True(page.Rows.ElementAt(code.GridRow).Height.IsStar);
            // Module1 belongs to the other module, so the rename is refused. The free name Helpers
            // is then applied to the second module.
            id.Value = "Module1";
            Assert.True(id.HasErrors);
            id.Value = "Helpers";
            Assert.Equal(new[] { "Module1", "Helpers" }, scripts.Model.Modules.Select(x => x.ID.Text));
        }

        [AvaloniaFact]
        public async Task Csv_ExportThenImport_RestoresExpression_BadFileShowsError()
        {
            var (scripts, root, expression) = await OpenWithExpressionAsync();
            expression.Comment = "from csv";
            // The same path answers the save dialog of the export and the open dialogs of both
            // imports.
            var file = Path.Combine(MonTestEnvironment.ConfigHome, "expressions.csv");
            // One handler serves all three file dialogs, returning the file name and OK each time.
            using var dialog = MonInteractions.ShowOpenSaveDialog.RegisterHandler(x =>
            {
                x.Input.FileNames = new[] { file };
                x.SetOutput(MonMessageBoxResult.OK);
            });
            // Stays null unless a message box appears, so the first check proves the round trip
            // raised none.
            string error = null;
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                error = x.Input.Message;
                x.SetOutput(MonMessageBoxResult.OK);
            });

            await MonTestUtils.Execute(root.ExportCsvCommand);
            // All expressions are deleted so the import has to recreate the exported one. Single
            // then shows that exactly one came back.
            scripts.Model.DeleteExpressions(scripts.Model.Expressions.ToList());
            await MonTestUtils.Execute(root.ImportCsvCommand);
            Assert.Null(error);
            Assert.Equal("from csv", scripts.Model.Expressions.Single().Comment);

            // An unclosed quote makes the file unreadable as CSV, and the import must report this
            // in a message box that mentions CSV.
            File.WriteAllText(file, "garbage\n\"unclosed");
            Dispatcher.UIThread.RunJobs();
            await MonTestUtils.Execute(root.ImportCsvCommand);
            Assert.Contains("CSV", error);
        }

        [AvaloniaFact]
        public async Task GroupAction_AddsTriggerToEveryExpression_EmptySettingsWarn()
        {
            var (scripts, root, expression) = await OpenWithExpressionAsync();
            // Collects the text of every message box in the order they appear.
            var messages = new System.Collections.Generic.List<string>();
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                messages.Add(x.Input.Message);
                x.SetOutput(MonMessageBoxResult.OK);
            });
            // Drives the group action view model. The first Complete uses the default settings and
            // must leave the triggers empty. The second Complete turns on ModifyTriggers with one
            // periodic trigger named every. Cancel then closes the window.
            using var window = MonInteractions.ShowEditorTemplateWindow.RegisterHandler(async x =>
            {
                var groupAction = (MonGroupActionViewModel<MonExpressionGroupActionSettings>)x.Input.ViewModel;
                await groupAction.CompleteCommand.Execute();
                // With the default settings, the first Complete must not have added any trigger.
                Assert.Empty(expression.Triggers);
                groupAction.Model.ModifyTriggers = true;
                groupAction.Model.Triggers = new IMonGroupActionExpressionTrigger[] { new MonGroupActionPeriodicTrigger { ID = new MonTextId("every") } };
                await groupAction.CompleteCommand.Execute();
                // Cancel only closes the window; the trigger added by the second Complete stays,
                // as asserted below.
                x.SetOutput(MonEditorDialogResult.Cancel);
            });

            await MonTestUtils.Execute(root.GroupActionCommand);

            Assert.Equal("every", expression.Triggers.Single().ID.Text);
            // Two Complete runs give two messages. The first asks for a selection, checked without
            // regard to case.
            Assert.Equal(2, messages.Count);
            Assert.Contains("select", messages[0], StringComparison.OrdinalIgnoreCase);
        }

        [AvaloniaFact]
        public async Task GoOnline_NeverEvaluatedExpressionReadsBad_ToggleShowsState()
        {
            var (scripts, root, _) = await OpenWithExpressionAsync();
            var document = scripts.ExpressionsDocument;
            var row = (MonExpressionItemViewModel)root.Collection.SourceItems.Single();
            // Registers the row with the document's monitoring before it is switched on.
            document.AddMonitoringElement(row);

            // Monitoring start is awaited, then the row's first update is polled up to 100 times
            // at 50 ms, about 5 s. LastUpdateTime stays default until that update arrives.
            await MonTestUtils.Execute(document.MonitoringCommand);
            for (int i = 0; i < 100 && row.LastUpdateTime == default; i++)
                await Task.Delay(50);
            Assert.True(document.IsMonitoring);
            // The same command, run without awaiting, switches monitoring off again.
            document.MonitoringCommand.Execute(null);

            Assert.False(document.IsMonitoring);
            // The expression was never evaluated, so its monitored status must read bad.
            Assert.True(row.ActualStatus.IsBad());
        }
    }
}
