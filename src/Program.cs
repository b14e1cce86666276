/*
 * Entry point of the desktop admin app. It hooks a process-wide logger for unhandled exceptions
 * and sets the copy, cut and paste key gestures that MonAdminUtils exposes. It then builds and
 * runs the Avalonia application. The gestures are assigned before the app starts, so any view that
 * reads them finds them set.
 */
using Avalonia.Controls;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Utils;
using Avalonia;
using Avalonia.ReactiveUI;
using System;
using System.Runtime.InteropServices;

namespace Briretec.Mos.Administrator
{
    class Program
    {
        public static void Main(string[] args)
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
            // macOS uses the Command (Meta) key for copy, cut and paste, and every other platform
            // uses Control.
            Avalonia.Input.KeyModifiers defaultKeyModifier = RuntimeInformation.IsOSPlatform(OSPlatform.OSX)
                                                               ? Avalonia.Input.KeyModifiers.Meta
                                                               : Avalonia.Input.KeyModifiers.Control;
            MonAdminUtils.CopyGesture = new Avalonia.Input.KeyGesture(Avalonia.Input.Key.C, defaultKeyModifier);
            MonAdminUtils.CutGesture = new Avalonia.Input.KeyGesture(Avalonia.Input.Key.X, defaultKeyModifier);
            MonAdminUtils.PasteGesture = new Avalonia.Input.KeyGesture(Avalonia.Input.Key.V, defaultKeyModifier);
            BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
        }

        public static AppBuilder BuildAvaloniaApp()
        {
            return AppBuilder.Configure<App>()
                             .UsePlatformDetect()
                             .LogToTrace()
                             .UseSkia()
                             .UseReactiveUI();
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject may be something other than an Exception, and such cases are not
            // logged.
            Exception ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                MonLogUtils.AddEventToLog("Admin", "Unhandled error. " + ex, Common.Utils.MonLogEventType.Error);
            }
        }
    }
}
