/*
 * Provides the user-management document over the security manager. Initialization creates a
 * change-password command and a property viewer built for `MonUser`. Both follow the collection's
 * current item: the command is enabled only while an item exists, and the viewer edits that item.
 * The toolbar adds a new-user button tied to the collection's create command and a change-password
 * button tied to this document's command. After each data load the viewer's editors are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.PasswordBox.Model;
using Briretec.Mos.Administrator.Mvvm.PasswordBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Client;
using Briretec.Mos.Core.Security;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Users.ViewModel
{
	public class MonUsersDocumentViewModel : MonContextCollectionDocumentViewModel<MonUserCollectionViewModel, MonSecurityManager>
	{
		private ICommand _changePasswordCommand;

		private MonUserPropertyViewerViewModel _propertyViewer;

		protected override void InitializeCore(MonSecurityManager model)
		{
			base.InitializeCore(model);

			// The second argument is the can-execute observable, true while the collection has a
			// current item.
			ChangePasswordCommand = ReactiveCommand.CreateFromTask(ChangePasswordHandle, this.Collection
				.WhenAnyValue(x => x.CurrentItem, (IMonCollectionItemViewModelBase x) => x != null));

			this.PropertyViewer = new MonUserPropertyViewerViewModel(model.Context);
			// Editors are built for the `MonUser` type before the viewer starts following the
			// current item.
			this.PropertyViewer.BuildEditors(typeof(MonUser));
			this.PropertyViewer.Initialize(this.Collection.WhenAnyValue(x => x.CurrentItem));
		}

		protected override MonUserCollectionViewModel CreateCollectionViewModel()
		{
			return new MonUserCollectionViewModel(this);
		}

		protected override void FillToolbar(IList<IMonToolbarElementViewModel<object>> toolbar)
		{
			base.FillToolbar(toolbar);

			var userButton = new MonToolbarButtonViewModel
			{
				Title = Briretec.Mos.Administrator.Properties.Resources.Text_Button_NewUser,
				Icon = MonAdminConstants.IconUser16,
				ActionIcon = MonAdminConstants.IconAddAction16
			};

			userButton.SetBound(this);
			// The button gets an observable of the command rather than the command itself, so it
			// follows any replacement of `CreateItemCommand`.
			userButton.Initialize(this.Collection.WhenAnyValue(x => x.CreateItemCommand));

			toolbar.Add(userButton);

			var changePasswordButton = new MonToolbarButtonViewModel
			{
				Title = Briretec.Mos.Administrator.Properties.Resources.Text_Button_ChangePassword,
				Icon = MonAdminConstants.IconChangePassword16
			};

			changePasswordButton.SetBound(this);
			// This observes `ChangePasswordCommand`, which is set in `InitializeCore` with change
			// notification.
			changePasswordButton.Initialize(this.WhenAnyValue(x => x.ChangePasswordCommand));

			toolbar.Add(changePasswordButton);
		}

		public ICommand ChangePasswordCommand
		{
			get { return _changePasswordCommand; }
			private set { this.RaiseAndSetIfChanged(ref _changePasswordCommand, value); }
		}

		public MonUserPropertyViewerViewModel PropertyViewer
		{
			get { return _propertyViewer; }
			private set { this.RaiseAndSetIfChanged(ref _propertyViewer, value); }
		}

		public override void DataLoadHandler(MonClientDataLoadedEventArgs args)
		{
			base.DataLoadHandler(args);

			// The null check skips the rebuild while no viewer has been created.
			PropertyViewer?.RebuildEditors();
		}

		private async Task ChangePasswordHandle()
		{
			// The current item is read again when the command runs; an item that is not a user
			// item ends the handler without a dialog.
			var user = this.Collection.CurrentItem as MonUserCollectionItemViewModel;
			if (user == null)
				return;

			var result = new MonPasswordBoxViewModel();
			// A fresh model is used for each dialog, so no earlier input carries over.
			result.Initialize(new MonPasswordBoxModel());

			// Only an Ok result applies the password, and any other result discards it.
			if (await MonInteractions.ShowPasswordBoxWindow.Handle(result) == MonEditorDialogResult.Ok)
			{
				// The password is set on the CurrentItem captured when the command ran, which is
				// what enables the command.
				user.Model.SetPassword(result.Password);
			}
		}
	}
}
