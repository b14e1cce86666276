/*
 * Tests the users, roles and devices documents against the shared test server. Each test opens its
 * own workspace and shows a document with ShowAsync. Items are created through the collection's
 * New command, and the test waits for selection and editor changes with PollAsync. Editors are
 * found by walking pages and their subpages recursively. Dialogs are answered by handlers on
 * MonInteractions that are disposed with using. Changes reach the server through the workspace's
 * SyncCommand, after which one test logs in as a new user and another reads the server's
 * configuration file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Headless.XUnit;
using Briretec.Mos.Administrator.Mvvm.ClientAccess.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.PropertyList.ViewModel;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Users.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.Model;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Client;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Permissions;
using Briretec.Mos.Core.Security;
using ReactiveUI;
using Xunit;
using MonUserRolesList = Briretec.Mos.Administrator.Mvvm.ReferenceList.ViewModel.MonReferenceListViewModel<
    Briretec.Mos.Administrator.Mvvm.Users.ViewModel.MonUserRoleItemViewModel,
    Briretec.Mos.Administrator.Mvvm.ReferenceList.Model.MonReferenceListBundle<Briretec.Mos.Core.Security.MonRole, Briretec.Mos.Core.Security.MonUser, Briretec.Mos.Core.Security.MonUserRole>,
    Briretec.Mos.Core.Security.MonRole, Briretec.Mos.Core.Security.MonUser, Briretec.Mos.Core.Security.MonUserRole>;

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// J22-J24: users, roles and the client access of an object, edited in their documents and
    /// synchronized to the stand-in server.
    /// </summary>
    [Collection(MonServerCollection.NAME)]
    public class MonSecurityTests : IClassFixture<MonTestServer>
    {
        /// <summary>
        /// Given by xUnit through IClassFixture; every test of the class uses the same server, and
        /// the collection attribute keeps these tests from running in parallel with other classes
        /// of MonServerCollection.
        /// </summary>
        private readonly MonTestServer _server;

        public MonSecurityTests(MonTestServer server) => _server = server;

        [AvaloniaFact]
        public async Task Users_NewUserWithRoleAndPassword_LogsInAfterSync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var doc = await ShowAsync<MonUsersDocumentViewModel>(workspace, MonModuleType.Users);
            await CreateAsync(doc.Collection);
            // After New, the current item is the new user; its UnknownModel is cast to MonUser.
            var user = (MonUser)(await CurrentAsync(doc.Collection)).UnknownModel;
            // Exactly one user carries the new ID, so the generated name does not clash with
            // existing users.
            Assert.Equal(1, doc.Model.Users.Count(x => x.ID == user.ID));

            // The roles reference list is found by its full generic type among all editors,
            // subpages included.
            var roles = Editors(doc.PropertyViewer).OfType<MonUserRolesList>().Single();
            // Selecting the Administrators entry must add the role to the user at once.
            roles.Items.Single(x => x.Model.Subject.ID.Text == "Administrators").IsSelected = true;
            Assert.Contains(user.Roles, x => x.Role.ID.Text == "Administrators");

            // The password dialog handler fills both fields with the same value and confirms.
            using var box = MonInteractions.ShowPasswordBoxWindow.RegisterHandler(x =>
            {
                x.Input.Password = x.Input.ConfirmPassword = "j22-secret";
                x.SetOutput(MonEditorDialogResult.Ok);
            });
            // admin selected first, then the new user with Ctrl: the password goes to the current item.
            var admin = doc.Collection.SourceItems.Single(x => x.Model.ID.Text == "admin");
            // Keeps the new user's row and the admin's hash, so the check after the command can
            // show the admin was untouched.
            var current = doc.Collection.CurrentItem;
            var adminHash = admin.Model.PasswordHash;
            // The selection is rebuilt with admin first and the new user added second. Each step
            // polls until CurrentItem follows, because the current item lags the selection.
            doc.Collection.SelectedItems.Clear();
            doc.Collection.SelectedItems.Add(admin);
            await PollAsync(() => doc.Collection.CurrentItem == admin ? admin : null);
            doc.Collection.SelectedItems.Add((MonUserCollectionItemViewModel)current);
            await PollAsync(() => doc.Collection.CurrentItem == current ? current : null);
            // With two users selected, the password must go to the current one, the new user.
            await MonTestUtils.Execute(doc.ChangePasswordCommand);
            Assert.Equal(adminHash, admin.Model.PasswordHash);
            // Sends the new user, its role and its password to the server; the login below depends
            // on it.
            await MonTestUtils.Execute(workspace.SyncCommand);

            // A new client connects with the new user's name and password; if TestConnectionAsync
            // throws, the test fails.
            var client = new MonClient();
            var connection = _server.CreateConnection("j22-secret");
            connection.Username = user.ID.Text;
            connection.FillClient(client);
            await client.TestConnectionAsync(CancellationToken.None);
        }

        [AvaloniaFact]
        public async Task Users_ChangePassword_MismatchShowsErrorAndCancelKeepsPassword()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var doc = await ShowAsync<MonUsersDocumentViewModel>(workspace, MonModuleType.Users);
            await CreateAsync(doc.Collection);
            var user = (MonUser)(await CurrentAsync(doc.Collection)).UnknownModel;
            string error = null;
            using var box = MonInteractions.ShowPasswordBoxWindow.RegisterHandler(x =>
            {
                x.Input.Password = "one";
                x.Input.ConfirmPassword = "two";
                // IsConfirmed is false for differing passwords, so the error text is captured
                // before Cancel closes the dialog.
                error = x.Input.IsConfirmed ? null : x.Input.Error;
                x.SetOutput(MonEditorDialogResult.Cancel);
            });

            await MonTestUtils.Execute(doc.ChangePasswordCommand);

            Assert.Equal("The passwords do not match", error);
            // The new user had no password hash, and the cancelled dialog must leave it null.
            Assert.Null(user.PasswordHash);
        }

        [AvaloniaFact]
        public async Task Users_SuperUser_IsLockedAndCannotBeDeleted()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var doc = await ShowAsync<MonUsersDocumentViewModel>(workspace, MonModuleType.Users);
            var admin = doc.Collection.SourceItems.Single(x => x.Model.ID.Text == "admin");
            // Selects the admin row and waits until it is current so the viewer shows its editors.
            doc.Collection.SelectItem(admin);
            await CurrentAsync(doc.Collection);

            // Every input, labels and headers excluded, must be disabled for the super user.
            Assert.All(Inputs(doc.PropertyViewer), x => Assert.False(x.IsEnabled));
            // Deleting the super user must throw InvalidOperationException from the command, and
            // the row must stay in the collection.
            await Assert.ThrowsAsync<InvalidOperationException>(() => MonTestUtils.Execute(doc.Collection.DeleteItemsCommand));
            Assert.Contains(doc.Collection.SourceItems, x => x.Model == admin.Model);
        }

        [AvaloniaFact]
        public async Task Roles_NewRolePermissions_AreUndoableAndReachServerOnSync()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var doc = await ShowAsync<Mvvm.Roles.ViewModel.MonRolesDocumentViewModel>(workspace, MonModuleType.Roles);
            await CreateAsync(doc.Collection);
            var role = (MonRole)(await CurrentAsync(doc.Collection)).UnknownModel;

            // The Devices page, searched together with subpages, holds two check lists in this
            // order: device permissions, then client access permissions.
            var lists = Pages(doc.PropertyViewer).Single(x => x.Title == "Devices").Editors.OfType<MonPropertyViewerCheckListViewModel<MonRole>>().ToList();
            lists[0].Checkboxes.Single(x => x.Title == "Edit").IsChecked = true;
            lists[1].Checkboxes.Single(x => x.Title == "Read").IsChecked = true;
            Assert.Equal(MonDevicePermissions.Edit, role.DevicePermissions);
            Assert.Equal(MonClientAccessPermissions.Read, role.DeviceClientPermissions);

            // Undo by one step reverts the latest change, the client Read flag, back to None.
            await ((ReactiveCommand<int, Unit>)workspace.UndoEngine.UndoCommand).Execute(1);
            Assert.Equal(MonClientAccessPermissions.None, role.DeviceClientPermissions);

            await MonTestUtils.Execute(workspace.SyncCommand);
            // The server keeps its configuration as JSON. The new role's quoted ID appearing in
            // that file shows the sync reached the server.
            Assert.Contains($"\"{role.ID.Text}\"", File.ReadAllText(Path.Combine(_server.DataFolder, "configuration.json")));
        }

        [AvaloniaFact]
        public async Task Roles_SuperRole_IsLockedAndCannotBeDeleted()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var doc = await ShowAsync<Mvvm.Roles.ViewModel.MonRolesDocumentViewModel>(workspace, MonModuleType.Roles);
            // The super role is found with MonRole.IsSuperRole rather than by name.
            var admins = doc.Collection.SourceItems.Single(x => MonRole.IsSuperRole(x.Model));
            doc.Collection.SelectItem(admins);
            await CurrentAsync(doc.Collection);

            Assert.All(Inputs(doc.PropertyViewer), x => Assert.False(x.IsEnabled));
            await Assert.ThrowsAsync<InvalidOperationException>(() => MonTestUtils.Execute(doc.Collection.DeleteItemsCommand));
            Assert.Contains(admins, doc.Collection.SourceItems);
        }

        [AvaloniaFact]
        public async Task ClientAccess_AddRefuseDuplicateEditAndDelete()
        {
            var workspace = await MonTestUtils.OpenWorkspaceAsync(_server);
            var doc = await ShowAsync<Mvvm.Devices.ViewModel.MonDevicesDocumentViewModel>(workspace, MonModuleType.Devices);
            // The role is created directly in the security manager so the selection dialog has a
            // role to pick.
            var role = workspace.Model.SecurityManager.CreateRole(new MonTextId("J24Role"));
            // The dialog handler captures pick, so reassigning it later changes the role the next
            // New receives.
            var pick = role;
            var root = doc.ObjectTree.Items.First();
            doc.ObjectTree.SelectItem(root);
            // Adds an IEC 104 primary device under the root. Selecting it next brings up its
            // client access list.
            await ((ReactiveCommand<object, Unit>)root.CreateTreeItemCommand).Execute(typeof(Briretec.Mos.Devices.IEC60870.CS104.MonIEC104PrimaryDevice));
            doc.ObjectTree.SelectItem(root.Items.Last());
            // The client access editor appears only once the new device's pages are built, hence
            // the poll.
            var list = await PollAsync(() => Editors(doc.PropertyViewer).OfType<MonPropertyListViewModel<MonClientAccessContextCollectionViewModel>>().FirstOrDefault());
            string message = null;
            using var selector = MonInteractions.ShowSingleSelectionTreeDialog.RegisterHandler(x =>
            {
                x.Input.SetDefaultSelection(pick.GetObjectPath());
                x.SetOutput(MonEditorDialogResult.Ok);
            });
            using var box = MonInteractions.ShowMessageBox.RegisterHandler(x =>
            {
                message = x.Input.Message;
                x.SetOutput(MonMessageBoxResult.OK);
            });

            // The same role is added twice. The first New adds an entry; the second is refused
            // with a message.
            await CreateAsync(list.Collection);
            await CreateAsync(list.Collection);
            var entry = Assert.Single(list.Collection.Model.LocalPermissions);
            Assert.Equal("An item with the same role has already been added", message);
            // Switches the dialog's pick to the super role. The list refuses it as well, so the
            // count stays at one.
            pick = workspace.Model.SecurityManager.Roles.Single(MonRole.IsSuperRole);
            await CreateAsync(list.Collection);
            Assert.Contains("super role", message);
            Assert.Single(list.Collection.Model.LocalPermissions);

            // Waits for a current item so the list's page shows the entry's permission editors.
            await CurrentAsync(list.Collection);
            var permissions = await PollAsync(() => Editors(list.Page).OfType<MonPropertyViewerCheckListViewModel<IMonCommonLocalClientAccessInfo>>().FirstOrDefault());
            permissions.Checkboxes.Single(x => x.Title == "Write").IsChecked = true;
            Assert.Equal(MonClientAccessPermissions.Write, entry.Permissions);

            // Deletes the current entry, leaving no local permissions.
            await MonTestUtils.Execute(list.Collection.DeleteItemsCommand);
            Assert.Empty(list.Collection.Model.LocalPermissions);
        }

        /// <summary>
        /// Awaits the show command and asserts that the selected document is of type T.
        /// </summary>
        private static async Task<T> ShowAsync<T>(MonWorkspaceViewModel workspace, MonModuleType module)
        {
            await ((ReactiveCommand<MonModuleType, uint>)workspace.ShowDocumentCommand).Execute(module);
            return Assert.IsType<T>(workspace.SelectedDocument);
        }

        /// <summary>Runs the collection's New command (it takes the kind of item as its parameter).</summary>
        private static async Task CreateAsync(IMonCollectionViewModelBase collection) =>
            await ((ReactiveCommand<object, Unit>)collection.CreateItemCommand).Execute(null);

        /// <summary>The collection's current item once the selection has reached it.</summary>
        private static Task<IMonCollectionItemViewModelBase> CurrentAsync(IMonCollectionViewModelBase collection) =>
            PollAsync(() => collection.CurrentItem);

        /// <summary>
        /// Calls get up to 100 times, 20 ms apart (about 2 s), and returns the first non-null
        /// value. Otherwise it fails the test, naming the awaited type.
        /// </summary>
        private static async Task<T> PollAsync<T>(Func<T> get) where T : class
        {
            for (int i = 0; i < 100; i++)
            {
                // The pattern { } matches any non-null value and binds it.
                if (get() is { } value)
                    return value;
                await Task.Delay(20);
            }
            throw new Xunit.Sdk.XunitException("Timed out waiting for " + typeof(T).Name);
        }

        /// <summary>
        /// Flattens the viewer's pages depth first.
        /// </summary>
        private static IEnumerable<MonPropertyPageViewModel> Pages(MonPropertyViewerViewModel viewer) =>
            viewer.Pages.SelectMany(Pages);

        /// <summary>
        /// Each page comes before its subpages; a null SubPages counts as none.
        /// </summary>
        private static IEnumerable<MonPropertyPageViewModel> Pages(MonPropertyPageViewModel page) =>
            new[] { page }.Concat(page.SubPages?.SelectMany(Pages) ?? Enumerable.Empty<MonPropertyPageViewModel>());

        /// <summary>
        /// The editors of every page and subpage of the viewer.
        /// </summary>
        private static IEnumerable<IMonPropertyViewerControlViewModelBase> Editors(MonPropertyViewerViewModel viewer) =>
            viewer.Pages.SelectMany(Editors);

        /// <summary>The editors of the viewer without its labels and headers.</summary>
        private static IEnumerable<IMonPropertyViewerControlViewModelBase> Inputs(MonPropertyViewerViewModel viewer) =>
            Editors(viewer).Where(x => x is not MonPropertyViewerLabelViewModel and not MonPropertyViewerHeaderViewModel);

        /// <summary>
        /// The editors of the page and of all its subpages, found recursively.
        /// </summary>
        private static IEnumerable<IMonPropertyViewerControlViewModelBase> Editors(MonPropertyPageViewModel page) =>
            Pages(page).SelectMany(x => x.Editors);
    }
}
