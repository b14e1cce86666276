/*
 * Starts the desktop application: it names it, loads its XAML and sends errors that ReactiveUI
 * leaves unhandled to the log. On a classic desktop lifetime it builds the connection manager view
 * model from the connection file and shows it as the main window. It then forces "." as the
 * decimal separator for both the culture and the UI culture and registers three syntax
 * highlightings read from embedded resources. The base completion call runs last, after all this
 * setup.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reactive;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using AvaloniaEdit.Highlighting;
using AvaloniaEdit.Highlighting.Xshd;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Connection.Model;
using Briretec.Mos.Administrator.Mvvm.Connection.View;
using Briretec.Mos.Administrator.Mvvm.Connection.ViewModel;
using Briretec.Mos.Administrator.Mvvm.Interactions;
using Briretec.Mos.Administrator.Mvvm.MessageBox.Model;
using Briretec.Mos.Administrator.Mvvm.MessageBox.ViewModel;
using Briretec.Mos.Administrator.Utils;
using ReactiveUI;

namespace Briretec.Mos.Administrator;

/// <summary>
///     This class handles the starting lifecycle of the application.
/// </summary>
public class App : Application
{
    /// <summary>
    /// Numbers formatted or parsed with the current culture use this separator whatever the user's
    /// locale is.
    /// </summary>
    public const string DEFAULT_NUMBER_DECIMAL_SEPARATOR = ".";

    /// <summary>
    ///     Handles the framework initialization.
    /// </summary>
    public override void Initialize()
    {
        Current.Name = MonBrandingUtils.FULL_APPLICATION_NAME;
        AvaloniaXamlLoader.Load(this);
    }

    /// <summary>
    ///     Sets up the framework initialization.
    /// </summary>
    public override void OnFrameworkInitializationCompleted()
    {
        // Such errors are written to the log by OnError instead of reaching ReactiveUI's default
        // handler.
        RxApp.DefaultExceptionHandler = Observer.Create<Exception>(OnError);

        {
            //load main window
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                // Closing windows, the main window included, does not end the application; it runs
                // until shutdown is requested explicitly.
                desktop.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                MonConnectionManagerViewModel monConnectionManagerViewModel = new();
                // The view model is filled before the window exists, so the window binds to loaded
                // data from the start.
                monConnectionManagerViewModel.Initialize(MonConnectionFile.CreateNewOrLoad());
                // .NET has no certificate dialog: "View Certificate" shows the certificate's text in a message box.
                X509Certificate2UI.Display = text => MonInteractions.ShowMessageBox.Handle(MonMessageBoxViewModel.Show(text, MonBrandingUtils.FULL_APPLICATION_NAME, MonMessageBoxButton.OK, MonMessageBoxImage.Asterisk)).Subscribe();

                desktop.MainWindow = new MonConnectionManagerWindow
                                     {
                                         DataContext = monConnectionManagerViewModel
                                     };
            } //if

            // global decimal separator = .
            CultureInfo customCultureCurrent = new(Thread.CurrentThread.CurrentCulture.Name);

            // For a culture such as "de-DE" the separator is "," and is replaced by "."; for
            // "en-US" it is already "." and the thread culture is left unchanged.
            if (customCultureCurrent.NumberFormat.NumberDecimalSeparator != DEFAULT_NUMBER_DECIMAL_SEPARATOR)
            {
                customCultureCurrent.NumberFormat.NumberDecimalSeparator = DEFAULT_NUMBER_DECIMAL_SEPARATOR;

                Thread.CurrentThread.CurrentCulture       = customCultureCurrent;
                // The default makes threads created later start with this culture; the current
                // thread must be set separately.
                CultureInfo.DefaultThreadCurrentCulture = customCultureCurrent;
            } //if

            // global decimal separator = .
            CultureInfo customCultureCurrentUi = new(Thread.CurrentThread.CurrentUICulture.Name);

            // The UI culture is checked and adjusted on its own, since it can differ from the
            // formatting culture.
            if (customCultureCurrentUi.NumberFormat.NumberDecimalSeparator != DEFAULT_NUMBER_DECIMAL_SEPARATOR)
            {
                customCultureCurrentUi.NumberFormat.NumberDecimalSeparator = DEFAULT_NUMBER_DECIMAL_SEPARATOR;

                Thread.CurrentThread.CurrentUICulture       = customCultureCurrentUi;
                CultureInfo.DefaultThreadCurrentUICulture = customCultureCurrentUi;
            } //if

            //register additional highlighting
            HighlightingManager.Instance.RegisterHighlighting("JavaScript", null, LoadHighlighting("Briretec.Mos.Administrator.JavaScript.xshd")!);
            // The definitions are registered by name only, with no file extensions, so an editor
            // gets them by asking for that name.
            HighlightingManager.Instance.RegisterHighlighting("TSQL", null, LoadHighlighting("Briretec.Mos.Administrator.TSQL.xshd")!);
            HighlightingManager.Instance.RegisterHighlighting("Scriban", null, LoadHighlighting("Briretec.Mos.Administrator.Scriban.xshd")!);
        }

        base.OnFrameworkInitializationCompleted();
    } //function

    /// <summary>
    /// If error is null, the logged text is just "Unhandled error. ".
    /// </summary>
    private void OnError(Exception error)
        => MonLogUtils.AddEventToLog("Admin", "Unhandled error. " + error?.ToString()!, MonLogEventType.Error);

    /// <summary>
    /// Looks the resource up by its manifest name in this assembly, which is the default namespace
    /// plus the file name, and returns null if no such resource exists.
    /// </summary>
    private IHighlightingDefinition? LoadHighlighting(string resourceName)
    {
        XshdSyntaxDefinition syntax;

        using (Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
        {
            if (stream == null)
                return null;

            using (XmlReader reader = XmlReader.Create(stream))
            {
                syntax = HighlightingLoader.LoadXshd(reader);
            } //using
        }

        // The stream is already closed here; the parsed syntax is compiled against the shared
        // manager so it can refer to other registered definitions.
        return HighlightingLoader.Load(syntax, HighlightingManager.Instance);
    }
} //class
