using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Headless;
using Avalonia.ReactiveUI;
using Briretec.Mos.Administrator;
using Briretec.Mos.Administrator.Tests;

[assembly: AvaloniaTestApplication(typeof(MonTestEnvironment))]

namespace Briretec.Mos.Administrator.Tests
{
    /// <summary>
    /// Runs mosadmin's App headless and keeps the admin data folder (connections.json, trusted
    /// certificates) in a temporary folder of its own.
    /// </summary>
    public static class MonTestEnvironment
    {
        public static readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "mosadmin-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void Initialize()
        {
            Directory.CreateDirectory(ConfigHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
        }

        /// <summary>The desktop lifetime App starts with, as Program gives it.</summary>
        public static readonly ClassicDesktopStyleApplicationLifetime Lifetime = new();

        public static AppBuilder BuildAvaloniaApp() =>
            AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions()).UseReactiveUI()
                      .AfterSetup(b => LifetimeField.SetValue(b.Instance, Lifetime));

        /// <summary>
        /// The headless session sets the application up without a lifetime and refuses one later;
        /// the field is set directly so that App's OnFrameworkInitializationCompleted sees a desktop.
        /// </summary>
        private static readonly FieldInfo LifetimeField = typeof(Application)
            .GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Single(x => x.FieldType == typeof(IApplicationLifetime));
    }
}
