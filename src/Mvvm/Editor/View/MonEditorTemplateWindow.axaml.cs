/*
 * Hosts the editor-template view model in an Avalonia window and turns its outcome into a dialog
 * result. When the window activates, it watches the view model's complete command to close with
 * Ok. It also registers handlers for six dialog interactions, each routed through MonInteractions
 * together with this window. The cancel button closes the window with Cancel instead.
 */
using System;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Platform;
using Avalonia.ReactiveUI;

using ReactiveUI;

using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.PropertyViewer.View;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel;
using Briretec.Mos.Administrator.Utils;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;

namespace Briretec.Mos.Administrator.Mvvm.Editor.View
{
	public partial class MonEditorTemplateWindow : ReactiveWindow<IMonEditorTemplateViewModel>
	{
		public MonEditorTemplateWindow()
		{
			InitializeComponent();
			// Each subscription and handler registration is passed to d, so it is disposed when
			// the window deactivates. ViewModel must already be assigned by activation because it
			// is dereferenced with the null-forgiving operator.
			this.WhenActivated(d =>
			{
				// handle terminate command
				d(ViewModel!.CompleteCommand.Subscribe(OnNextTerminateCommand));

				// other interactions
				d(MonInteractions.ShowMessageBox.RegisterHandler(async interaction =>
				{
					await MonInteractions.ShowMessageBoxHandler(this, interaction);
				}));
				d(MonInteractions.ShowOpenSaveDialog.RegisterHandler(async interaction =>
				{
					await MonInteractions.ShowOpenSaveDialogHandler(this, interaction);
				}));
				d(MonInteractions.ShowSingleSelectionTreeDialog.RegisterHandler(async interaction =>
				{
					await MonInteractions.ShowSingleSelectionTreeDialogHandler(this, interaction);
				}));
				d(MonInteractions.ShowConverterEditorDialog.RegisterHandler(async interaction =>
				{
					await MonInteractions.ShowConverterEditorDialogHandler(this, interaction);
				}));
				d(MonInteractions.ShowTagAddressEditorWindow.RegisterHandler(async interaction =>
				{
					await MonInteractions.ShowTagAddressEditorWindowHandler(this, interaction);
				}));
				d(MonInteractions.ShowEditorTemplateWindow.RegisterHandler(async interaction =>
				{
					await MonInteractions.ShowEditorTemplateWindowHandler(this, interaction);
				}));
			});
		}

		/// <summary>
		/// Only a true result closes the window, with Ok; a false result leaves the window open.
		/// </summary>
		private void OnNextTerminateCommand(bool result)
		{
			if (result)
			{
				this.Close(MonEditorDialogResult.Ok);
			}
		}

		private void InitializeComponent()
		{
			AvaloniaXamlLoader.Load(this);
		}

		/// <summary>
		/// Closes the window with Cancel whatever state the view model is in, without going through
		/// CompleteCommand.
		/// </summary>
		private void BtnCancelClick(object sender, RoutedEventArgs e)
		{
			this.Close(MonEditorDialogResult.Cancel);
		}
	}
}
