/*
 * Code-behind for a user control whose only work is loading its XAML markup through
 * AvaloniaXamlLoader when constructed; layout and bindings live in that markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Briretec.Mos.Administrator.Mvvm.Collection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer;
using Briretec.Mos.Administrator.Mvvm.Users.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Workspace.View;
using ReactiveUI;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Administrator.Mvvm.Users.View
{
	public partial class MonUsersControl : UserControl
	{
		public MonUsersControl() => this.InitializeComponent();

		private void InitializeComponent() => AvaloniaXamlLoader.Load((object)this);
	}
}
