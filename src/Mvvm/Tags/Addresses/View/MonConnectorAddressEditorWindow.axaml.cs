/*
 * Hosts the address editor view model in a window and wires it to the shared dialog interactions.
 * When the window activates, it subscribes to the view model's CompleteCommand and registers this
 * window as the owner for message boxes, open/save dialogs, selection trees, converter editors,
 * nested address editors and editor templates. Each registration is handed to the activation
 * disposable, so it is removed when the window deactivates. The window closes with Ok when the
 * command reports true, or with Cancel from the cancel button.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.View;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.View;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.View;
using Briretec.Mos.Administrator.Mvvm.Selectors.View;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.View;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Stores.DataConnectors;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Mvvm.Tags.Addresses.View
{
	public partial class MonConnectorAddressEditorWindow : ReactiveWindow<MonRequesterAddressEditorViewModel>
	{
		/// <summary>
		/// ViewModel must already be assigned when activation runs, because the first block reads
		/// its CompleteCommand.
		/// </summary>
		public MonConnectorAddressEditorWindow()
		{
			// Configure the window
			InitializeComponent();

			this.WhenActivated(d => d(ViewModel.CompleteCommand.Subscribe(OnNextTerminateCommand)));
			// ReactiveUI tries the newest interaction handler first, so while this window is
			// active, dialogs raised through these shared interactions are parented to it rather
			// than to an earlier window.
			this.WhenActivated(d => d(MonInteractions.ShowMessageBox.RegisterHandler(async interaction => { await MonInteractions.ShowMessageBoxHandler(this, interaction); })));
			this.WhenActivated(d => d(MonInteractions.ShowOpenSaveDialog.RegisterHandler(async interaction => { await MonInteractions.ShowOpenSaveDialogHandler(this, interaction); })));
			this.WhenActivated(d => d(MonInteractions.ShowSingleSelectionTreeDialog.RegisterHandler(async interaction => { await MonInteractions.ShowSingleSelectionTreeDialogHandler(this, interaction); })));
			this.WhenActivated(d => d(MonInteractions.ShowConverterEditorDialog.RegisterHandler(async interaction => { await MonInteractions.ShowConverterEditorDialogHandler(this, interaction); })));
			this.WhenActivated(d => d(MonInteractions.ShowTagAddressEditorWindow.RegisterHandler(async interaction => { await MonInteractions.ShowTagAddressEditorWindowHandler(this, interaction); })));
			this.WhenActivated(d => d(MonInteractions.ShowEditorTemplateWindow.RegisterHandler(async interaction => { await MonInteractions.ShowEditorTemplateWindowHandler(this, interaction); })));
		}

		private void InitializeComponent()
		{
			AvaloniaXamlLoader.Load(this);
		}

		/// <summary>
		/// A false result leaves the window open.
		/// </summary>
		private void OnNextTerminateCommand(bool result)
		{
			if (result)
				Close(MonEditorDialogResult.Ok);
		}

		/// <summary>
		/// Closes with Cancel whatever the view model holds.
		/// </summary>
		private void BtnCancelClick(object sender, RoutedEventArgs e)
		{
			Close(MonEditorDialogResult.Cancel);
		}
	}
}
