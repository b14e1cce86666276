/*
 * Sets up the roles document. Its collection view model gets this document as parent, a property
 * viewer with editors for MonRole follows the collection's current item, and the toolbar gains a
 * button for creating a role.
 */
using System.Reactive.Linq;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.ViewModel;
using Briretec.Mos.Administrator.Properties;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.Security;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Roles.ViewModel {
	public class MonRolesDocumentViewModel : MonContextCollectionDocumentViewModel<MonRoleCollectionViewModel, MonSecurityManager> {
		private MonRolePropertyViewerViewModel _propertyViewer;

		protected override MonRoleCollectionViewModel CreateCollectionViewModel() {
			return new MonRoleCollectionViewModel(this);
		}

		protected override void InitializeCore(MonSecurityManager model) {
			base.InitializeCore(model);

			PropertyViewer = new MonRolePropertyViewerViewModel();
			// Editors are built before the viewer is given the current-item stream.
			PropertyViewer.BuildEditors(typeof(MonRole));
			// Each change of the collection's CurrentItem is pushed to the viewer, so it shows the
			// selected role.
			PropertyViewer.Initialize(Collection.WhenAnyValue(x => x.CurrentItem));
		}

		protected override void FillToolbar(System.Collections.Generic.IList<IMonToolbarElementViewModel<object>> toolbar) {
			base.FillToolbar(toolbar);

			MonToolbarButtonViewModel createFunctionButton = new MonToolbarButtonViewModel {
				Title = Resources.Text_Button_NewRole,
				Icon = MonAdminConstants.IconRole16,
				ActionIcon = MonAdminConstants.IconAddAction16
			};
			createFunctionButton.SetBound(this);
			// The button takes its command from the collection's CreateItemCommand and picks up a
			// new command whenever that property changes.
			createFunctionButton.Initialize(Collection.WhenAnyValue(x => x.CreateItemCommand));
			toolbar.Add(createFunctionButton);
		}

		public MonRolePropertyViewerViewModel PropertyViewer {
			get => _propertyViewer;
			private set => this.RaiseAndSetIfChanged(ref _propertyViewer, value);
		}
	}
}
