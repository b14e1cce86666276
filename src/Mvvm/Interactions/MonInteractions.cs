using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Briretec.Mos.Administrator.Mvvm.About.View;
using Briretec.Mos.Administrator.Mvvm.About.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ActivationWizard.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Common;
using Briretec.Mos.Administrator.Mvvm.Editor;
using Briretec.Mos.Administrator.Mvvm.Editor.View;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.View;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.View;
using Briretec.Mos.Administrator.Mvvm.ObjectProperties.View;
using Briretec.Mos.Administrator.Mvvm.ObjectProperties.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpcUaImport.ViewModel;
using Briretec.Mos.Administrator.Mvvm.OpenSaveDialog;
using Briretec.Mos.Administrator.Mvvm.PasswordBox.View;
using Briretec.Mos.Administrator.Mvvm.PasswordBox.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Selectors.View;
using Briretec.Mos.Administrator.Mvvm.Selectors.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.View;
using Briretec.Mos.Administrator.Mvvm.Tags.Addresses.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Tags.View;
using Briretec.Mos.Administrator.Mvvm.Tags.ViewModel;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.View;
using Briretec.Mos.Administrator.Mvvm.TimeSeries.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.View;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.ValueConverter.ViewModel;
using ReactiveUI;
using Briretec.Mos.Administrator.Utils;

namespace Briretec.Mos.Administrator.Mvvm.Interactions
{
    /// <summary>
    /// Used to manage interactions in a consistent way across the application
    /// </summary>
    public static class MonInteractions
    {
        /// <summary>
        /// The interaction to show the dialog for creating a new connection and possibly
        /// logging in immediately
        /// </summary>
        public static readonly Interaction<MonEditConnectionSettingsViewModel, bool> ShowEditConnectionWindow =
            new Interaction<MonEditConnectionSettingsViewModel, bool>();

        /// <summary>
        /// The interaction to show the administrative workspace that was created using
        /// the default server the application will connect to
        /// </summary>
        public static readonly Interaction<MonAdminClient, uint> ShowWorkspaceWindow =
            new Interaction<MonAdminClient, uint>();

        /// <summary>
        /// The interaction to show the message box to the user in a consistent way across
        /// the application
        /// </summary>
        public static readonly Interaction<MonMessageBoxViewModel, MonMessageBoxResult> ShowMessageBox =
            new Interaction<MonMessageBoxViewModel, MonMessageBoxResult>();
        
        /// <summary>
        /// The interaction to show an IO file dialog to the user
        /// </summary>
        public static readonly Interaction<MonOpenSaveDialogViewModel, MonMessageBoxResult> ShowOpenSaveDialog =
            new Interaction<MonOpenSaveDialogViewModel, MonMessageBoxResult>();
        
        /// <summary>
        /// The interaction to show the dialogs used to work with object selectors
        /// </summary>
        public static readonly Interaction<MonContextObjectSelectionTreeViewModel, MonEditorDialogResult> ShowSingleSelectionTreeDialog =
            new Interaction<MonContextObjectSelectionTreeViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the dialog used to work with value converter editor
        /// </summary>
        public static readonly Interaction<MonConverterEditorViewModel, MonEditorDialogResult> ShowConverterEditorDialog =
            new Interaction<MonConverterEditorViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the dialog used to work with tag data address
        /// </summary>
        public static readonly Interaction<IMonDataAddressEditorViewModel, MonEditorDialogResult> ShowTagAddressEditorWindow =
            new Interaction<IMonDataAddressEditorViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the window template to work with polymorphic and schema-driven
        /// objects as well as resize containers before opening an editor window
        /// </summary>
        public static readonly Interaction<MonTemplateWindowOptions, MonEditorDialogResult> ShowEditorTemplateWindow =
            new Interaction<MonTemplateWindowOptions, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the activation wizard dialog
        /// </summary>
        public static readonly Interaction<MonActivationWizardViewModel, bool> ShowActivationWizardWindow =
            new Interaction<MonActivationWizardViewModel, bool>();
        
        /// <summary>
        /// The interaction to show the value writer window
        /// </summary>
        public static readonly Interaction<MonValueWriterViewModel, MonEditorDialogResult> ShowValueWriterWindow =
            new Interaction<MonValueWriterViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the time series address window
        /// </summary>
        public static readonly Interaction<IMonTimeSeriesAddressEditorViewModel, MonEditorDialogResult> ShowTimeSeriesAddressEditorWindow =
            new Interaction<IMonTimeSeriesAddressEditorViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the OPC UA node tree for data import
        /// </summary>
        public static readonly Interaction<MonOpcUaImportViewModel, MonEditorDialogResult> ShowOpcUaImportWindow =
            new Interaction<MonOpcUaImportViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the password box utility
        /// </summary>
        public static readonly Interaction<MonPasswordBoxViewModel, MonEditorDialogResult> ShowPasswordBoxWindow =
            new Interaction<MonPasswordBoxViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the about box
        /// </summary>
        public static readonly Interaction<MonAboutViewModel, MonEditorDialogResult> ShowAboutWindow =
            new Interaction<MonAboutViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// The interaction to show the object properties dialog
        /// </summary>
        public static readonly Interaction<MonObjectPropertiesViewModel, MonEditorDialogResult> ShowObjectProperties =
            new Interaction<MonObjectPropertiesViewModel, MonEditorDialogResult>();
        
        /// <summary>
        /// Used to handle the message bod interaction
        /// </summary>
        /// <param name="window">
        /// The window from which to show the message box
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowMessageBoxHandler(
            Window window,
            IInteractionContext<MonMessageBoxViewModel, MonMessageBoxResult> inter)
        {
            // The caption doubles as the window title, and the view model is the DataContext so
            // buttons can close the window with a result.
            var messageBoxWindow = new MonMessageBoxWindow()
            {
                Title = inter.Input.Caption,
                DataContext = inter.Input,
            };

            // The interaction output is set only after the modal dialog closes, so the caller
            // awaiting Handle resumes with the user's choice.
            inter.SetOutput(await messageBoxWindow.ShowDialog<MonMessageBoxResult>(window));
        }

        /// <summary>
        /// Used to handle the open/save dialog
        /// </summary>
        /// <param name="window">
        /// The window from which to show the message box
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowOpenSaveDialogHandler(
            Window window,
            IInteractionContext<MonOpenSaveDialogViewModel, MonMessageBoxResult> inter)
        {
            try
            {
                switch (inter.Input.Mode)
                {
                    case MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.OpenFile:
                    {
                        var dlg = new OpenFileDialog()
                        {
                            AllowMultiple = inter.Input.AllowMultiple,
                        };
                        // Filters are only assigned when given, so a null list leaves the dialog's
                        // own default filters in place.
                        if (inter.Input.Filters != null)
                        {
                            dlg.Filters = inter.Input.Filters;
                        }

                        // ShowAsync is modal relative to the given owner window.
                        var result = await dlg.ShowAsync(window);
                        // An open dialog reports cancel as null or an empty array depending on
                        // platform, so both count as Cancel and FileNames is left untouched.
                        var returnValue = result == null || result.Length == 0 ? MonMessageBoxResult.Cancel : MonMessageBoxResult.OK;
                        if (returnValue == MonMessageBoxResult.OK)
                        {
                            inter.Input.FileNames = result;
                        }

                        inter.SetOutput(returnValue);
                        break;
                    }
                    case MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SaveFile:
                    {
                        var dlg = new SaveFileDialog();
                        if (inter.Input.Filters != null)
                        {
                            dlg.Filters = inter.Input.Filters;
                            // As the Windows dialog does, a name typed without extension gets the first filter's.
                            dlg.DefaultExtension = inter.Input.Filters[0].Extensions[0];
                        }

                        // A blank initial name is skipped so the dialog keeps its own default
                        // rather than showing whitespace.
                        if (!String.IsNullOrWhiteSpace(inter.Input.InitialFileName))
                        {
                            dlg.InitialFileName = inter.Input.InitialFileName;
                        }

                        var result = await dlg.ShowAsync(window);
                        // A save dialog returns a single path, or null or blank on cancel;
                        // whitespace-only paths are treated as Cancel as well.
                        var returnValue = String.IsNullOrWhiteSpace(result) ? MonMessageBoxResult.Cancel : MonMessageBoxResult.OK;
                        if (returnValue == MonMessageBoxResult.OK)
                        {
                            // The single chosen path is wrapped in a one-element array so callers
                            // read FileNames the same way for every mode.
                            inter.Input.FileNames = new[] {result};
                        }

                        inter.SetOutput(returnValue);
                        break;
                    }
                    case MonOpenSaveDialogViewModel.MonOpenSaveDialogMode.SelectDirectory:
                    {
                        var dlg = new OpenFolderDialog();

                        var result = await dlg.ShowAsync(window);
                        // Same rule as the save case: a null or blank folder path means the user
                        // cancelled.
                        var returnValue = String.IsNullOrWhiteSpace(result) ? MonMessageBoxResult.Cancel : MonMessageBoxResult.OK;
                        if (returnValue == MonMessageBoxResult.OK)
                        {
                            inter.Input.FileNames = new[] {result};
                        }

                        inter.SetOutput(returnValue);
                        break;
                    }
                    default:
                        // Reached only for a mode value outside the three handled ones; the catch
                        // below turns it into a message box.
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the switch, including an unknown mode, ends up here as an error
                // message box; SetOutput is never called on this path, so the caller awaiting the
                // interaction gets no result value from this handler.
                var messageBox = MonMessageBoxViewModel.Show(
                    ex.Message,
                    MonBrandingUtils.FULL_APPLICATION_NAME,
                    MonMessageBoxButton.OK,
                    MonMessageBoxImage.Error);
                // This goes back through the shared interaction rather than opening a window
                // directly, so a handler must be registered for ShowMessageBox or this call itself
                // throws.
                await MonInteractions.ShowMessageBox.Handle(messageBox);
            }
        }
        
        /// <summary>
        /// Used to handle the single-selection object selector dialog
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowSingleSelectionTreeDialogHandler(
            Window window,
            IInteractionContext<MonContextObjectSelectionTreeViewModel, MonEditorDialogResult> inter)
        {
            var editorWindow = new MonSingleSelectionTreeWindow()
            {
                DataContext = inter.Input,
            };
            
            // The dialog's close result is passed straight through as the interaction output.
            inter.SetOutput(await editorWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle the value converter object editor
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowConverterEditorDialogHandler(
            Window window,
            IInteractionContext<MonConverterEditorViewModel, MonEditorDialogResult> inter)
        {
            var editorWindow = new MonConverterEditorWindow()
            {
                DataContext = inter.Input,
            };

            inter.SetOutput(await editorWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle tag data address editor
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowTagAddressEditorWindowHandler(
            Window window,
            IInteractionContext<IMonDataAddressEditorViewModel, MonEditorDialogResult> inter)
        {
            // The window type is chosen from the concrete view model type, so every new address
            // editor view model needs a branch here or the call throws.
            Window editWindow;
            if (inter.Input is MonModbusDataAddressEditorViewModel)
            {
                editWindow = new MonModbusDataAddressEditorWindow();
            }
            else if (inter.Input is MonOpcUaClientAddressEditorViewModel)
            {
                editWindow = new MonOpcUaAddressEditorWindow();
            }
            else if (inter.Input is MonIEC60870AddressEditorViewModel)
            {
                editWindow = new MonIEC60870AddressEditorWindow();
            }
            else if (inter.Input is MonS7AddressEditorViewModel)
            {
                editWindow = new MonS7AddressEditorWindow();
            }
            else if (inter.Input is MonSnmpAddressEditorViewModel)
            {
                editWindow = new MonSnmpAddressEditorWindow();
            }
            else if (inter.Input is MonInfluxConnectorAddressEditorViewModel)
            {
                // This address editor reuses the generic template window, so its size is fixed
                // here instead of in a dedicated view.
                editWindow = new MonEditorTemplateWindow()
                {
                    Width = 540,
                    Height = 360,
                };
            }
            else if (inter.Input is MonRequesterAddressEditorViewModel)
            {
                // Sized explicitly here, since this window is shared and its size is not set per
                // address type elsewhere.
                editWindow = new MonConnectorAddressEditorWindow()
                {
                    Width = 600,
                    Height = 460,
                };
            }
            else
            {
                // An unrecognised view model type is rejected before any window is created.
                throw new ArgumentException(nameof(inter));
            }

            // The DataContext is set after the branch so every window type gets the same view
            // model binding in one place.
            editWindow.DataContext = inter.Input;
            inter.SetOutput(await editWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle the value editor window template that also operates
        /// resizing and resource downloading/uploading
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowEditorTemplateWindowHandler(
            Window window,
            IInteractionContext<MonTemplateWindowOptions, MonEditorDialogResult> inter)
        {
            // The template window binds to the wrapped view model, not to the options object
            // itself, which only carries sizing.
            var editorWindow = new MonEditorTemplateWindow()
            {
                DataContext = inter.Input.ViewModel,
            };
            
            // Each size limit is applied only when given, so unset values keep the window's own
            // defaults; minimums are set before the size.
            if (inter.Input.MinWidth.HasValue)
            {
                editorWindow.MinWidth = inter.Input.MinWidth.Value;
            }

            if (inter.Input.MinHeight.HasValue)
            {
                editorWindow.MinHeight = inter.Input.MinHeight.Value;
            }

            if (inter.Input.Width.HasValue)
            {
                editorWindow.Width = inter.Input.Width.Value;
            }

            if (inter.Input.Height.HasValue)
            {
                editorWindow.Height = inter.Input.Height.Value;
            }

            inter.SetOutput(await editorWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle the value writer window
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowValueWriterWindowHandler(
            Window window,
            IInteractionContext<MonValueWriterViewModel, MonEditorDialogResult> inter)
        {
            var writerWindow = new MonValueWriterWindow()
            {
                DataContext = inter.Input,
            };

            inter.SetOutput(await writerWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle the time series address editor window
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowTimeSeriesAddressEditorWindowHandler(
            Window window,
            IInteractionContext<IMonTimeSeriesAddressEditorViewModel, MonEditorDialogResult> inter)
        {
            var editorWindow = new MonTimeSeriesAddressWindow()
            {
                DataContext = inter.Input,
            };

            inter.SetOutput(await editorWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle the OPC UA node import
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowOpcUaImportWindowHandler(
            Window window,
            IInteractionContext<MonOpcUaImportViewModel, MonEditorDialogResult> inter)
        {
            var editorWindow = new MonOpcUaImportWindow()
            {
                DataContext = inter.Input,
            };

            inter.SetOutput(await editorWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle showing an encrypter/decrypter table
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowPasswordBoxWindowHandler(
            Window window,
            IInteractionContext<MonPasswordBoxViewModel, MonEditorDialogResult> inter)
        {
            var editorWindow = new MonPasswordBoxWindow()
            {
                DataContext = inter.Input,
            };

            inter.SetOutput(await editorWindow.ShowDialog<MonEditorDialogResult>(window));
        }
        
        /// <summary>
        /// Used to handle showing the about box
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowAboutWindowHandler(
            Window window,
            IInteractionContext<MonAboutViewModel, MonEditorDialogResult> inter)
        {
            var editorWindow = new MonAboutWindow()
            {
                DataContext = inter.Input,
            };

            // The about box returns no result, so the interaction always completes with Ok
            // whatever way the window was closed.
            await editorWindow.ShowDialog(window);
            inter.SetOutput(MonEditorDialogResult.Ok);
        }
        
        /// <summary>
        /// Used to handle showing the object properties dialog, which show meta-info
        /// about an object in the administrative workspace
        /// </summary>
        /// <param name="window">
        /// The window from which to open this dialog
        /// </param>
        /// <param name="inter">
        /// The interaction context
        /// </param>
        public static async Task ShowObjectPropertiesWindowHandler(
            Window window,
            IInteractionContext<MonObjectPropertiesViewModel, MonEditorDialogResult> inter)
        {
            var editorWindow = new MonObjectPropertiesWindow()
            {
                DataContext = inter.Input,
            };

            // As with the about box, this dialog is informational only and always reports Ok.
            await editorWindow.ShowDialog(window);
            inter.SetOutput(MonEditorDialogResult.Ok);
        }
    }
}
