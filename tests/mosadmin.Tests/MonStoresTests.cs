/*
 * Drives the Data Stores and Time Series documents through their view models in a headless
 * Avalonia session, against the server fixture shared by the collection. Each test opens a fresh
 * workspace through OpenStoresAsync, OpenTimeSeriesAsync or OpenWithSeriesAsync. It runs commands
 * with Run and polls with Until for view models that are built on the UI thread after a selection.
 * Dialogs are answered by handlers registered on MonInteractions, which stay active only inside
 * their using scope. Assertions read the workspace model, such as StoreManager, TimeSeriesManager
 * and TagManager, rather than the controls.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.Stores.ViewModel;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.TimeSeries;
using Briretec.Mos.Stores.MsSql;
using Briretec.Mos.Stores.Pgsql;
using Briretec.Mos.Stores.Rest;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J36-J39: the Data Stores and Time Series documents.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonStoresTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// The class fixture passed in by xUnit, used by every helper to open a workspace on the
        /// same server.
        /// </summary>
        private readonly MonTestServer _server;

        public MonStoresTests(MonTestServer server) => _server = server;

        [AvaloniaFact]
        public async Task Stores_NewEachKindCopyPasteDelete()
        {
            var (workspace, stores) = await OpenStoresAsync();
            var collection = stores.Collection;
            var menu = stores.Toolbar.OfType<MonToolbarDropDownButtonViewModel>().Single().MenuItems;

            // Creates one store per drop-down entry, passing each entry's CommandParameter as the
            // provider kind; the next assertion expects five stores, so the menu is expected to
            // hold five kinds.
            foreach (var entry in menu)
                await Run(collection.CreateItemCommand, ((MonToolbarDropDownMenuItemViewModel)entry).CommandParameter);
            Assert.Equal(5, workspace.Model.StoreManager.StoreProviders.Count());
            // New stores are named by counting up, so the fifth one made here is DataStore5.
            Assert.Equal("DataStore5", workspace.Model.StoreManager.StoreProviders.Last().ID.Text);

            collection.SelectItem(collection.SourceItems[1]);
            await Run(collection.CopyItemsCommand);
            await Run(collection.PasteItemsCommand);
            var copy = workspace.Model.StoreManager.StoreProviders.Last();
            Assert.IsType<MonMsSqlStoreProvider>(copy);
            // The pasted copy takes the next free number, DataStore6, instead of reusing its
            // source's ID.
            Assert.Equal("DataStore6", copy.ID.Text);

            // Delete acts on the current selection, so the assertion below relies on paste leaving
            // the pasted copy selected.
            await Run(collection.DeleteItemsCommand);
            Assert.DoesNotContain(copy, workspace.Model.StoreManager.StoreProviders);
        }

        [AvaloniaFact]
        public async Task Stores_RestHeaders_ParsedFromDialogText_BadLineKeepsOldHeaders()
        {
            var (workspace, stores) = await OpenStoresAsync();
            await Run(stores.Collection.CreateItemCommand, typeof(MonRestStoreProvider));
            var rest = (MonRestStoreProvider)workspace.Model.StoreManager.StoreProviders.Single();
            // The header editor exists only after the property viewer has built its pages for the
            // new REST store, hence the wait.
            var editor = await Until(() => stores.PropertyViewer.Pages?.SelectMany(p => p.Editors).OfType<MonHttpHeaderEditorViewModel>().SingleOrDefault());

            var input = "Authorization: Bearer x\nX-Site: plant1";
            using (MonInteractions.ShowMessageBox.RegisterHandler(x => { x.Input.Input = input; x.SetOutput(MonMessageBoxResult.OK); }))
            {
                await Run(editor.EditorCommand);
                // The header was entered as X-Site and is found as x-site, so key lookup ignores
                // case.
                Assert.Equal("plant1", rest.HttpHeader["x-site"]);

                input = "no colon here";
                // A line without a colon makes the command fault with a FormatException.
                await Assert.ThrowsAnyAsync<FormatException>(() => Run(editor.EditorCommand));
            }
            // Two headers remain after the failed edit, which shows the bad text replaced nothing.
            Assert.Equal(2, rest.HttpHeader.Count);
        }

        [AvaloniaFact]
        public async Task TimeSeries_GroupsSeriesCopyPasteDeleteAndSearch()
        {
            var (workspace, doc, root) = await OpenTimeSeriesAsync();
            await Run(root.CreateTreeItemCommand);
            var group = (MonTimeSeriesGroupItemViewModel)root.Items.Single();
            // The node is selected in the tree and flagged on itself, as a click does, so its
            // series list opens.
            doc.ObjectTree.SelectItem(group);
            group.IsSelected = true;
            // The group's collection is built only after the selection, so it is awaited.
            var collection = await Until(() => group.Collection);
            await Run(collection.CreateItemCommand);
            await Run(collection.CreateItemCommand);
            var model = group.Model;
            Assert.Equal(new[] { "TimeSeries1", "TimeSeries2" }, model.TimeSeries.Select(x => x.ID.Text));

            await Run(collection.CopyItemsCommand);
            await Run(collection.PasteItemsCommand);
            await Run(collection.DeleteItemsCommand);
            // Copy, paste and delete leave the same two names, because the delete removes the
            // pasted series, which is then selected.
            Assert.Equal(new[] { "TimeSeries1", "TimeSeries2" }, model.TimeSeries.Select(x => x.ID.Text));

            // The search field of the toolbar, as the user types into it.
            var search = doc.Toolbar.OfType<IMonToolbarTextFieldViewModel>().Single();
            ((dynamic)search).Text = "Series2";
            // Polls up to 40 × 50 ms = 2 s for the filter to apply. TimeSeries1 does not contain
            // Series2 and gets hidden, while TimeSeries2 does contain it and stays visible.
            for (int i = 0; i < 40 && collection.SourceItems[0].IsHiddenInSearchResult != true; i++)
                await Task.Delay(50);
            Assert.True(collection.SourceItems[0].IsHiddenInSearchResult);
            Assert.False(collection.SourceItems[1].IsHiddenInSearchResult);
        }

        [AvaloniaFact]
        public async Task TimeSeries_DataSourceAndStoreByText_WrongPathKeepsValue()
        {
            var (workspace, doc, root, series) = await OpenWithSeriesAsync();
            workspace.Model.TagManager.CreateTag(new MonTextId("T1"));
            workspace.Model.StoreManager.CreateStoreProvider(new MonTextId("S1"), typeof(MonPgsqlStoreProvider));
            // Finds the text field whose "..." button runs SelectDataSourceCommand, so typing into
            // it sets the series' data source.
            var source = await FieldAsync(doc, doc.PropertyViewer.SelectDataSourceCommand);

            // A tag is named by its path under the Tags root.
            SetText(source, "Tags.T1");
            SetText(await FieldAsync(doc, doc.PropertyViewer.SelectDataStoreCommand), "S1");
            SetText(source, "T1");
            Assert.Equal("T1", series.DataSource.ID.ToString());
            Assert.Equal("S1", series.StoreProvider.ID.Text);
        }

        [AvaloniaFact]
        public async Task TimeSeries_AddressWindow_CustomIdGenerated()
        {
            var (workspace, doc, root, series) = await OpenWithSeriesAsync();
            series.StoreProvider = workspace.Model.StoreManager.CreateStoreProvider(new MonTextId("S1"), typeof(MonPgsqlStoreProvider));
            dynamic editor = null;
            // The handler keeps the dialog's view model in editor for the assertions after the
            // command has finished.
            using var h = MonInteractions.ShowTimeSeriesAddressEditorWindow.RegisterHandler(x =>
            {
                editor = x.Input;
                editor.IsCustom = true;
                ((ICommand)editor.GenerateCustomIdCommand).Execute(null);
                x.SetOutput(MonEditorDialogResult.Ok);
            });

            await Run(doc.PropertyViewer.EditAddressCommand);

            Assert.Equal("TimeSeries.TimeSeries1", (string)editor.CustomKey);
            Assert.Equal("TimeSeries.TimeSeries1", series.StoreAddress.DisplayText);

            // The copy of an existing custom address refuses a blank id as well.
            h.Dispose();
            using (MonInteractions.ShowTimeSeriesAddressEditorWindow.RegisterHandler(x =>
            {
                // The dialog now opens on a copy of the existing custom address, and that copy
                // rejects a blank key by throwing.
                Assert.ThrowsAny<Exception>(() => ((dynamic)x.Input).CustomKey = "");
                x.SetOutput(MonEditorDialogResult.Ok);
            }))
                await Run(doc.PropertyViewer.EditAddressCommand);
            // The address applied by the first dialog is unchanged after the second one.
            Assert.Equal("TimeSeries.TimeSeries1", series.StoreAddress.DisplayText);
        }

        [AvaloniaFact]
        public async Task TimeSeries_AddressByText_RestStoreHasNoEditor()
        {
            var (workspace, doc, root, series) = await OpenWithSeriesAsync();
            series.StoreProvider = workspace.Model.StoreManager.CreateStoreProvider(new MonTextId("S1"), typeof(MonPgsqlStoreProvider));
            var address = await FieldAsync(doc, doc.PropertyViewer.EditAddressCommand);

            // Against a Pgsql store, plain text is accepted as the store address.
            SetText(address, "Path");
            Assert.Equal("Path", series.StoreAddress.DisplayText);

            series.StoreProvider = workspace.Model.StoreManager.CreateStoreProvider(new MonTextId("R1"), typeof(MonRestStoreProvider));
            // Switching the series to a REST store disables the address editor.
            Assert.False(doc.PropertyViewer.EditAddressCommand.CanExecute(null));
        }

        [AvaloniaFact]
        public async Task TimeSeries_CsvExportImport_ImportFromTags_GroupAction()
        {
            var (workspace, doc, root, series) = await OpenWithSeriesAsync();
            var tags = workspace.Model.TagManager;
            tags.CreateTag(new MonTextId("T1"));
            tags.CreateTag(new MonTextId("T2"));
            var store = workspace.Model.StoreManager.CreateStoreProvider(new MonTextId("S1"), typeof(MonPgsqlStoreProvider));
            var node = root;
            // A unique file name inside the test config folder, so runs do not share CSV files.
            var file = Path.Combine(MonTestEnvironment.ConfigHome, "ts-" + Guid.NewGuid() + ".csv");

            // Every open or save dialog in this scope answers with the same file, so export and
            // both imports use it.
            using (MonInteractions.ShowOpenSaveDialog.RegisterHandler(x => { x.Input.FileNames = new[] { file }; x.SetOutput(MonMessageBoxResult.OK); }))
            {
                await Run(node.ExportCsvCommand);
                Assert.Contains("TimeSeries1", File.ReadAllText(file));
                // Renaming the series in the file makes the import below create a new series
                // instead of matching TimeSeries1.
                File.WriteAllText(file, File.ReadAllText(file).Replace("TimeSeries1", "Imported"));
                await Run(node.ImportCsvCommand);
                Assert.Contains(workspace.Model.TimeSeriesManager.TimeSeries, x => x.ID.Text == "Imported");

                // A file with a bad row (an unknown sampling mode) imports none of its rows.
                var lines = File.ReadAllLines(file);
                var bad = lines[1].Split(',');
                // Puts an unknown value into the sixth column, which the comment above describes
                // as the sampling mode.
                bad[5] = "NotAMode";
                // Writes the header, a valid row renamed to Half (row 1 from its first comma
                // onward), and the bad row. Half must not appear afterwards, so the import keeps
                // no rows.
                File.WriteAllLines(file, new[] { lines[0], "Half" + lines[1][lines[1].IndexOf(',')..], string.Join(",", bad) });
                string message = null;
                using (MonInteractions.ShowMessageBox.RegisterHandler(x => { message = x.Input.Message; x.SetOutput(MonMessageBoxResult.OK); }))
                    await Run(node.ImportCsvCommand);
                // The error message box names the bad value.
                Assert.Contains("NotAMode", message);
                Assert.DoesNotContain(workspace.Model.TimeSeriesManager.TimeSeries, x => x.ID.Text == "Half");
            }

            int dialogs = 0;
            using (MonInteractions.ShowSingleSelectionTreeDialog.RegisterHandler(x =>
            {
                // First the tag group (the root "Tags"), then the first store.
                var top = x.Input.Items.First();
                // The first selection dialog gets the top item (the Tags root), and the second
                // gets the first child of its top item (the first store); the counter tells the
                // two calls apart.
                x.Input.SelectItem(dialogs++ == 0 ? top : top.Items.First());
                x.SetOutput(MonEditorDialogResult.Ok);
            }))
                await Run(node.ImportFromDataSourceCommand);
            // Importing from the Tags root creates series that are bound to the tags and to the
            // chosen store, T2 among them.
            Assert.Contains(workspace.Model.TimeSeriesManager.TimeSeries, x => x.DataSource?.ID.ToString() == "T2" && x.StoreProvider == store);

            // Acknowledges any message box the group action shows, for the rest of the test.
            using var done = MonInteractions.ShowMessageBox.RegisterHandler(x => x.SetOutput(MonMessageBoxResult.OK));
            using (MonInteractions.ShowEditorTemplateWindow.RegisterHandler(async x =>
            {
                var settings = (MonTimeSeriesGroupActionSettings)((dynamic)x.Input.ViewModel).Model;
                settings.ModifyStoreProvider = true;
                settings.StoreProviderPath = MonPathUtils.GetObjectPath(store);
                // CompleteCommand applies the settings itself, before the dialog result is given.
                await ((ReactiveCommand<Unit, bool>)((dynamic)x.Input.ViewModel).CompleteCommand).Execute();
                x.SetOutput(MonEditorDialogResult.Ok);
            }))
                await Run(node.GroupActionCommand);
            // The group action reassigns the store of every series, including the ones created by
            // the imports.
            Assert.All(workspace.Model.TimeSeriesManager.TimeSeries, x => Assert.Same(store, x.StoreProvider));
        }

        ////////////////////////////////////////////////////////////////////////////////

        private async Task<(MonWorkspaceViewModel, MonStoreDocumentViewModel)> OpenStoresAsync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            // Cast to the ReactiveCommand type so that the document switch can be awaited.
            await ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.Stores);
            return (workspace, workspace.StoresDocument);
        }

        private async Task<(MonWorkspaceViewModel, MonTimeSeriesDocumentViewModel, MonRootTimeSeriesGroupItemViewModel)> OpenTimeSeriesAsync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            await ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(MonModuleType.TimeSeries);
            var doc = workspace.TimeSeriesDocument;
            // The first load repopulates the tree (clearing its selection) once the window is up.
            await Task.Delay(500);
            // The root group node of the time-series tree.
            var root = doc.ObjectTree.Items.First();
            // The tree view selects a node both ways: in the tree and on the node.
            doc.ObjectTree.SelectItem(root);
            root.IsSelected = true;
            return (workspace, doc, root);
        }

        /// <summary>The Time Series document with one new series at the root, selected.</summary>
        private async Task<(MonWorkspaceViewModel, MonTimeSeriesDocumentViewModel, MonRootTimeSeriesGroupItemViewModel, MonTimeSeries)> OpenWithSeriesAsync()
        {
            var (workspace, doc, root) = await OpenTimeSeriesAsync();
            // Until waits for the root's collection, which is built after the selection made in
            // OpenTimeSeriesAsync.
            var collection = await Until(() => root.Collection);
            await Run(collection.CreateItemCommand);
            // Selecting the only series lets the property viewer build its pages, which the
            // following wait requires.
            collection.SelectItem(collection.SourceItems.Single());
            await Until(() => doc.PropertyViewer.SelectedObject);
            // The model series behind the new item; it is the only one in the workspace.
            return (workspace, doc, root, workspace.Model.TimeSeriesManager.TimeSeries.Single());
        }

        /// <summary>
        /// Types text as the user would; a rejected value raises InvalidOperationException, which
        /// is swallowed so that tests can assert that the old value was kept.
        /// </summary>
        private static void SetText(IMonPropertyViewerTextFieldViewModel field, string text)
        {
            try { field.Value = text; }
            catch (InvalidOperationException) { }
        }

        /// <summary>The text field of the series' property page whose "..." button runs the command.</summary>
        private static async Task<IMonPropertyViewerTextFieldViewModel> FieldAsync(MonTimeSeriesDocumentViewModel doc, ICommand button)
        {
            // Fields are matched by the command reference of their "..." button rather than by
            // label.
            return await Until(() => doc.PropertyViewer.Pages?.SelectMany(p => p.Editors).OfType<IMonPropertyViewerTextFieldViewModel>().FirstOrDefault(x => x.Command == button));
        }

        /// <summary>Waits for what the view models build on the UI thread after a selection.</summary>
        private static async Task<T> Until<T>(Func<T> value) where T : class
        {
            // Polls up to 60 × 50 ms = 3 s and returns the first non-null value.
            for (int i = 0; i < 60; i++)
            {
                if (value() is { } result)
                    return result;
                await Task.Delay(50);
            }
            // Fails the test, rather than returning null, when nothing appears in time.
            throw new Xunit.Sdk.XunitException("Not built in time.");
        }

        private static async Task Run(ICommand command, object parameter = null)
        {
            // Waits up to 100 × 20 ms = 2 s for the command to become executable, then asserts
            // that it is.
            for (int i = 0; i < 100 && !command.CanExecute(parameter); i++)
                await Task.Delay(20);
            Assert.True(command.CanExecute(parameter));
            // Commands taking a parameter are ReactiveCommand<object, Unit>; any other command is
            // cast to the parameterless form, so a different command type fails with a cast
            // exception.
            if (command is ReactiveCommand<object, Unit> withParameter)
                await withParameter.Execute(parameter);
            else
                await ((ReactiveCommand<Unit, Unit>)command).Execute();
        }
    }
}
