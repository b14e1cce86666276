/*
 * Drives the Tags document headlessly: the tree and tag list, the property fields, the address and
 * converter editors, CSV import and export, the group action, and monitoring with the value
 * writer. OpenTagsAsync must run first in each test. It stores the workspace and document in
 * fields that NewTagAsync and Field then read, and adds a Modbus TCP and an SNMP device whose ID
 * prefixes NewTagAsync matches. WaitFor pumps the UI dispatcher while polling, and Run pumps it
 * once before executing a command. Dialogs are answered by handlers registered on MonInteractions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.GroupAction.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.View;
using Briretec.Mos.Administrator.Mvvm.Tags.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Core.Converters.Divider;
using Briretec.Mos.Core.DataTypes;
using Briretec.Mos.Core.GroupActions;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Devices.IEC60870.Addresses;
using Briretec.Mos.Devices.IEC60870.Addresses.Monitor;
using Briretec.Mos.Devices.Modbus;
using Briretec.Mos.Devices.Snmp;
using ReactiveUI;
using Xunit;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J28-J35: the Tags document (tree and list, properties, address and converter editors, CSV,
    /// group action, Go Online, value writer).
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonTagsTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// The class fixture passed in by xUnit; OpenTagsAsync opens each workspace against it.
        /// </summary>
        private readonly MonTestServer _server;

        public MonTagsTests(MonTestServer server) => _server = server;

        /// <summary>
        /// Set by OpenTagsAsync. xUnit makes a new class instance per test, so these fields are not
        /// shared between tests.
        /// </summary>
        private MonWorkspaceViewModel _workspace;
        private MonTagsDocumentViewModel _doc;

        /// <summary>
        /// Opens the Tags document with a Modbus TCP and an SNMP device and selects the root group
        /// the way a click in the tree does (the tree item's IsSelected binding), so its tag list opens.
        /// </summary>
        private async Task<MonTagCollectionViewModel> OpenTagsAsync()
        {
            _workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var devices = _workspace.Model.DeviceManager;
            // Six hex characters keep the device IDs apart; only the Mb and Snmp prefixes are
            // matched later.
            devices.CreateDevice(new MonTextId("Mb" + Guid.NewGuid().ToString("N")[..6]), typeof(MonModbusTcpDevice));
            devices.CreateDevice(new MonTextId("Snmp" + Guid.NewGuid().ToString("N")[..6]), typeof(MonSnmpRequestDevice));
            ((ReactiveCommand<MonModuleType, uint>)_workspace.ShowDocumentCommand).Execute(MonModuleType.Tags).Subscribe(_ => { });
            _doc = await WaitFor(() => _workspace.TagsDocument);
            var root = await WaitFor(() => _doc.ObjectTree.Items.FirstOrDefault());
            // The document's view binds its tree first; a selection made before that is dropped.
            for (int i = 0; i < 10; i++) { Dispatcher.UIThread.RunJobs(); await Task.Delay(25); }
            _doc.ObjectTree.SelectItem(root);
            root.IsSelected = true;
            // Waits until the tree reports a current item, which shows that the selection took
            // effect.
            await WaitFor(() => _doc.ObjectTree.CurrentItem);
            // The root's tag list, built after the selection.
            return await WaitFor(() => root.Collection);
        }

        private static async Task<T> WaitFor<T>(Func<T> get)
        {
            // Polls up to 200 × 25 ms = 5 s and runs pending UI jobs each round, since the
            // headless session does not run them by itself.
            for (int i = 0; i < 200 && get() == null; i++)
            {
                Dispatcher.UIThread.RunJobs();
                await Task.Delay(25);
            }
            // A value that is still null fails this assertion, so callers never receive null.
            return Assert.IsAssignableFrom<T>(get());
        }

        private static async Task Run(ICommand command, object parameter = null)
        {
            // Flushes pending UI work once; unlike the other test class, CanExecute is asserted at
            // once without polling.
            Dispatcher.UIThread.RunJobs();
            Assert.True(command.CanExecute(parameter));
            if (command is ReactiveCommand<object, Unit> withParameter)
                await withParameter.Execute(parameter);
            else
                await ((ReactiveCommand<Unit, Unit>)command).Execute();
        }

        /// <summary>A new tag, selected so the property viewer shows it.</summary>
        private async Task<MonTagItemViewModel> NewTagAsync(MonTagCollectionViewModel tags, string device)
        {
            await Run(tags.CreateItemCommand);
            var item = tags.SourceItems.Last();
            // Replacing the whole selection with the new item makes the property viewer show it.
            tags.SelectedItems.Clear();
            tags.SelectedItems.Add(item);
            // The lambda returns null until the property viewer shows this item, which keeps
            // WaitFor polling.
            await WaitFor(() => _doc.PropertyViewer.SelectedObject == item ? item : null);
            // Chooses the device by ID prefix, Mb or Snmp, as created in OpenTagsAsync.
            item.Model.Device = _workspace.Model.DeviceManager.Devices.First(x => x.ID.Text.StartsWith(device));
            return item;
        }

        /// <summary>The text field of the General page that follows the label <paramref name="label"/>.</summary>
        private IMonPropertyViewerInputControlViewModel<string> Field(string label)
        {
            var editors = _doc.PropertyViewer.Pages.First(x => x.Title == "General").Editors.ToList();
            // Locates the label, then the first string input after it on the General page.
            var index = editors.FindIndex(x => x is IMonPropertyViewerLabelViewModel l && l.Label == label);
            return editors.Skip(index + 1).OfType<IMonPropertyViewerInputControlViewModel<string>>().First();
        }

        [AvaloniaFact]
        public async Task Tree_NewGroupNewTagsCopyPasteDeleteAndSearch()
        {
            var tags = await OpenTagsAsync();
            var manager = _workspace.Model.TagManager;
            // Counts are taken after opening, so the asserts measure only this test's changes.
            int groups = manager.Groups.Count(), count = manager.Tags.Count();
            await Run(_doc.ObjectTree.Items.First().CreateTreeItemCommand);
            await Run(tags.CreateItemCommand);
            await Run(tags.CreateItemCommand);
            Assert.Equal(groups + 1, manager.Groups.Count());
            // Distinct IDs are counted, so the two new tags must have different IDs.
            Assert.Equal(count + 2, manager.Tags.Select(x => x.ID.Text).Distinct().Count());

            tags.SelectedItems.Clear();
            tags.SelectedItems.Add(tags.SourceItems.Last());
            await Run(tags.CopyItemsCommand);
            await Run(tags.PasteItemsCommand);
            Assert.Equal(count + 3, manager.Tags.Select(x => x.ID.Text).Distinct().Count());
            await Run(tags.DeleteItemsCommand);
            // Plain Count here, so the delete must remove exactly the pasted tag.
            Assert.Equal(count + 2, manager.Tags.Count());

            // Searching by the last tag's full ID leaves exactly one tag visible; this is checked
            // at once, without waiting.
            _doc.SearchText = tags.SourceItems.Last().Model.ID.Text;
            Assert.Single(manager.Tags, x => !x.MetaInfo.IsHiddenInSearchResult);
        }

        [AvaloniaFact]
        public async Task Properties_AddressByText_WrongTextShowsItsError()
        {
            var tags = await OpenTagsAsync();
            var tag = await NewTagAsync(tags, "Mb");
            var address = Field("Address");

            // A Modbus address typed as text: register 400100 with data type DINT.
            address.Value = "400100:DINT";
            Assert.Equal("400100:DINT", tag.Model.DataAddress.DisplayText);
            address.Value = "no address";
            // Unparsable text sets an error on the field, and the model keeps 400100:DINT.
            Assert.True(((System.ComponentModel.INotifyDataErrorInfo)address).HasErrors);
            Assert.Equal("400100:DINT", tag.Model.DataAddress.DisplayText);

            Field("Device").Value = "nowhere";
            // An unknown device name is reported as an error on the Device field.
            Assert.True(((System.ComponentModel.INotifyDataErrorInfo)Field("Device")).HasErrors);
        }

        [AvaloniaFact]
        public async Task Properties_DataTypeComboShowsDefault_SelectingAGroupChangesNoTag()
        {
            var tags = await OpenTagsAsync();
            // A real window hosting MonTagsControl, so the data-type ComboBox exists as a visual
            // to be found.
            var window = new Window { Width = 1200, Height = 800, Content = new MonTagsControl { DataContext = _doc } };
            window.Show();
            // The tree view clears the selection when it binds; select the root again as a click does.
            var root = _doc.ObjectTree.Items.First();
            Dispatcher.UIThread.RunJobs();
            _doc.ObjectTree.SelectItem(root);
            await WaitFor(() => _doc.ObjectTree.CurrentItem);
            var tag = await NewTagAsync(tags, "Mb");
            // The data-type combo is identified by its shared items list, which includes a null
            // entry.
            var combo = await WaitFor(() => window.GetVisualDescendants().OfType<ComboBox>().SingleOrDefault(x => x.ItemsSource == MonStandardEditorBuilderBase.DataTypeItemsWithNull));
            // A new tag with no data type shows the (default) item.
            Assert.Equal("(default)", ((MonComboBoxItemViewModel)combo.SelectionBoxItem)?.DisplayText);

            tag.Model.DataType = MonDataType.Dint;
            // Records the undo depth before creating the group.
            int steps = _workspace.UndoEngine.UndoStackCount;
            await Run(root.CreateTreeItemCommand);
            var group = root.Items.First();
            _doc.ObjectTree.SelectItem(group);
            group.IsSelected = true;
            await WaitFor(() => _doc.PropertyViewer.SelectedObject == null ? group : null);
            Dispatcher.UIThread.RunJobs();
            Assert.Equal(MonDataType.Dint, tag.Model.DataType);
            // Only the group creation was recorded as an undo step, so the selection change wrote
            // nothing back to the tag.
            Assert.Equal(steps + 1, _workspace.UndoEngine.UndoStackCount);
            window.Close();
        }

        [AvaloniaFact]
        public async Task AddressEditor_SnmpOkHandsBackShownAddress_CancelKeepsIt()
        {
            var tags = await OpenTagsAsync();
            var tag = await NewTagAsync(tags, "Snmp");
            var answer = MonEditorDialogResult.Ok;
            using var h = MonInteractions.ShowTagAddressEditorWindow.RegisterHandler(x =>
            {
                // An SNMP device gets the SNMP address editor.
                Assert.IsType<MonSnmpAddressEditorViewModel>(x.Input);
                x.SetOutput(answer);
            });

            await Run(_doc.PropertyViewer.EditAddressCommand);
            var shown = tag.Model.DataAddress?.DisplayText;
            // Pressing OK on the untouched dialog still applies the address it shows.
            Assert.False(string.IsNullOrEmpty(shown));
            answer = MonEditorDialogResult.Cancel;
            await Run(_doc.PropertyViewer.EditAddressCommand);
            // Cancel keeps the address set by the first dialog.
            Assert.Equal(shown, tag.Model.DataAddress.DisplayText);
        }

        [AvaloniaFact]
        public void AddressEditor_Iec60870OptionsBuildTheAddress()
        {
            var editor = new MonIEC60870AddressEditorViewModel();
            // Starts from a Boolean monitor address read by polling.
            editor.Initialize(new MonBooleanValueMonitorAddressPrototype(MonPrototypeSettings.DeepWithValidation) { ReadMode = MonIEC60870ReadMode.ByPolling });
            var monitor = editor.MonitorGenerator;
            monitor.SelectedOption = monitor.Options.Last();
            // With the last monitor option selected, IsEnableRequest is false.
            Assert.False(monitor.IsEnableRequest);
            // Gives M_SP_TB_1 with the default object address 0.
            Assert.Equal("M_SP_TB_1:0", editor.GetResult().ToString());

            editor.SelectedAddressType = MonIEC60870DataAddressType.Control;
            var control = editor.ControlGenerator;
            control.IOA = 7;
            control.SelectedOption = control.Options.Last();
            // The third sub option contributes the :LONG part of the expected string.
            control.SelectedSubOption = control.SubOptions.ElementAt(2);
            Assert.Equal("C_SC_NA_1:7:SELECT:LONG", editor.GetResult().ToString());
            // Parsing accepts lower case and gives back the same upper-case form.
            Assert.Equal("C_SC_NA_1:7:SELECT:LONG", MonIEC60870DataAddressPrototype.Parse("c_sc_na_1:7:select:long", MonPrototypeSettings.DeepWithValidation).ToString());
            control.SelectedAsdu = "C_SE_NC_1";
            // C_SE_NC_1 has no sub options, so the :LONG part drops out of the result.
            Assert.Empty(control.SubOptions);
            Assert.Equal("C_SE_NC_1:7:SELECT", editor.GetResult().ToString());
        }

        [AvaloniaFact]
        public async Task ConverterEditor_DivideSetsTheConverter()
        {
            var tags = await OpenTagsAsync();
            var tag = await NewTagAsync(tags, "Mb");
            // Sets an address before opening the converter editor.
            Field("Address").Value = "400100:DINT";
            using var h = MonInteractions.ShowConverterEditorDialog.RegisterHandler(x =>
            {
                x.Input.SelectedConverterType = MonValueConverterType.Divide;
                x.Input.DivideConverter.Divider = 10;
                x.SetOutput(MonEditorDialogResult.Ok);
            });

            await Run(_doc.PropertyViewer.EditConverterCommand);

            // A Divide choice with divider 10 becomes a divide converter on the tag.
            Assert.Equal(10, Assert.IsType<MonDivideValueConverterPrototype>(tag.Model.ValueConverter).Divider);
        }

        [AvaloniaFact]
        public async Task Csv_ExportAndImportIntoAnotherGroup_BadFileReportsError()
        {
            var tags = await OpenTagsAsync();
            await NewTagAsync(tags, "Mb");
            Field("Address").Value = "400100:DINT";
            var root = _doc.ObjectTree.Items.First();
            await Run(root.CreateTreeItemCommand);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            // Every open or save dialog in this test uses the same temporary file.
            using var dialog = MonInteractions.ShowOpenSaveDialog.RegisterHandler(x =>
            {
                x.Input.FileNames = new[] { file };
                x.SetOutput(MonMessageBoxResult.OK);
            });
            string error = null;
            // Keeps the last message box text so the assertions can tell success from failure.
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                error = x.Input.Message;
                x.SetOutput(MonMessageBoxResult.OK);
            });

            await Run(root.ExportCsvCommand);
            var group = (MonTagGroupItemViewModel)root.Items.First();
            // Imports the root's export into the new subgroup.
            await Run(group.ImportCsvCommand);
            // The subgroup receives tags with the same addresses, in the same order, as the
            // workspace's tags.
            Assert.Equal(_workspace.Model.TagManager.Tags.Select(x => x.DataAddress?.DisplayText), group.Model.Tags.Select(x => x.DataAddress?.DisplayText));
            Assert.Null(error);

            // Corrupting the address makes the next import fail.
            File.WriteAllText(file, File.ReadAllText(file).Replace("400100:DINT", "wrong"));
            await Run(group.ImportCsvCommand);
            // The error names a line of the file.
            Assert.Contains("Line", error);
            File.Delete(file);
        }

        [AvaloniaFact]
        public async Task GroupAction_UpdateRateReachesEveryTag()
        {
            var tags = await OpenTagsAsync();
            await Run(tags.CreateItemCommand);
            await Run(tags.CreateItemCommand);
            var root = _doc.ObjectTree.Items.First();
            int boxes = 0;
            // Counts message boxes so that the handler can check the one raised by the first
            // Complete.
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x => { boxes++; x.SetOutput(MonMessageBoxResult.OK); });
            using var h = MonInteractions.ShowEditorTemplateWindow.RegisterHandler(async x =>
            {
                var vm = (MonGroupActionViewModel<MonTagGroupActionSettings>)x.Input.ViewModel;
                // Completing with nothing to modify raises one message box.
                await vm.CompleteCommand.Execute();
                Assert.Equal(1, boxes);
                vm.Model.ModifyUpdateRate = true;
                vm.Model.UpdateRate = 250;
                // Completes again, this time with an update rate; the change is applied here even
                // though the dialog then returns Cancel.
                await vm.CompleteCommand.Execute();
                x.SetOutput(MonEditorDialogResult.Cancel);
            });

            await Run(root.GroupActionCommand);

            // Every tag has the new rate, including the two created at the start of this test.
            Assert.All(_workspace.Model.TagManager.Tags, x => Assert.Equal(250, x.UpdateRate));
        }

        [AvaloniaFact]
        public async Task GoOnline_ReadsStatus_WriterStoresValueReadBack()
        {
            var tags = await OpenTagsAsync();
            var tag = await NewTagAsync(tags, "Mb");
            Field("Address").Value = "400100:DINT";
            // Syncs the workspace to the server before monitoring starts.
            await MonTestUtils.Execute(_workspace.SyncCommand);
            // Adds the tag to the monitored elements before monitoring is turned on.
            _doc.AddMonitoringElement(tag);

            await MonTestUtils.Execute(_doc.MonitoringCommand);
            Assert.True(_doc.IsMonitoring);
            await WaitFor(() => tag.ActualStatus);
            // The first status read for the tag reports bad.
            Assert.True(tag.ActualStatus.IsBad());

            using var h = MonInteractions.ShowValueWriterWindow.RegisterHandler(async x =>
            {
                x.Input.Text = "abc";
                await MonTestUtils.Execute(x.Input.WriteValueCommand);
                // abc is not a valid value, so the write reports a bad status.
                Assert.True(x.Input.ActualStatus.IsBad());
                x.Input.Text = "42";
                await MonTestUtils.Execute(x.Input.WriteValueCommand);
                Assert.True(x.Input.ActualStatus.IsGood());
                x.SetOutput(MonEditorDialogResult.Ok);
            });
            await MonTestUtils.Execute(tag.WriteValueCommand);
            // Waits until the written 42 is read back into the tag's raw value.
            await WaitFor(() => Equals(tag.RawValue?.ToString(), "42") ? tag : null);

            await MonTestUtils.Execute(_doc.MonitoringCommand);
            Assert.False(_doc.IsMonitoring);
        }
    }
}
