/*
 * Code-behind for the reference list view; the constructor loads the control's markup through
 * AvaloniaXamlLoader, so the visual tree exists once construction returns.
 */
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.Threading;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Core.ObjectModel;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.ReferenceList.View {
	public partial class MonReferenceListControl : Avalonia.Controls.UserControl {
		public MonReferenceListControl() {
			InitializeComponent();
		}

		private void InitializeComponent() {
			AvaloniaXamlLoader.Load(this);
		}
	}
}
