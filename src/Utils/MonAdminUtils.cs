/*
 * Shared static helpers for the admin client: sentinel values and a never-executable command,
 * OS-dependent certificate folder paths, file-dialog filter lists, icon resource lookup, a
 * replaceable time-zone list, URL launching, and toolbar menu wiring. Certificate folder paths are
 * built lazily from the special folder chosen by GetAdminDataFolderByOs, then cached. GetResource
 * reads the current Avalonia application, so it and anything that calls it need the app to be
 * initialized. The key gestures and ExtendClientArea are plain static settings, and Program.Main
 * sets the three gestures at startup.
 */
using Avalonia.Input;
using Briretec.Common.Utils;
using Briretec.Mos.Administrator.Mvvm.Toolbar.ViewModel;
using Briretec.Mos.Core.Interaction;
using Briretec.Mos.Core.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using ReactiveUI;

namespace Briretec.Mos.Administrator.Utils
{
    public static class MonAdminUtils
    {
        /// <summary>
        /// A default-constructed token has no source, so it can never be cancelled. It serves
        /// callers that require a token where no cancellation is wanted.
        /// </summary>
        public static readonly CancellationToken FakeCancellation = new CancellationToken();

        /// <summary>
        /// Thickness order is left, top, right, bottom, so this gives 10 on the left and top and
        /// nothing on the right and bottom.
        /// </summary>
        public static readonly Thickness DefaultMargin = new Thickness(10, 10, 0, 0);

        /// <summary>
        /// A unique sentinel object that matches only by reference identity, so callers must pass
        /// this exact instance.
        /// </summary>
        public static readonly object CancelingParameter = new object();

        /// <summary>
        /// The can-execute observable yields a single false, so bound controls stay disabled. If
        /// the command is executed anyway, its body throws NotSupportedException.
        /// </summary>
        public static ICommand BlockedCommand { get; } = ReactiveCommand.Create(() => throw new NotSupportedException(), Observable.Return(false));

        /// <summary>
        /// Caches for the two certificate folder paths, where null means the path has not been
        /// computed yet.
        /// </summary>
        private static string _trustCertificatesFolderPath;

        private static string _rejectCertificatesFolderPath;

        public const string ADMIN_FOLDER_NAME = "Admin";

        public const string CERTIFICATES_FOLDER_NAME = "Certificates";
        
        public const string TRUSTED_CERTIFICATES_FOLDER_NAME = "Trust";

        public const string REJECTED_CERTIFICATES_FOLDER_NAME = "Reject";

        public const int SPAN_ACTION_THRESHOLD = 5;

        public const int COLLECTION_RESET_THRESHOLD = 100;

        public const string DEVICE_ID_FILE_EXT_WITHOUT_DOT = "dd";

        public const string DEVICE_ID_DEFAULT_FILE_NAME = "unknown";

        public const string JS_FILES_EXTENSION_WITHOUT_DOT = "js";

        public const double CUT_OPACITY = 0.7;

        public static string TrustedCertificatesFolderPath
        {
            get
            {
                // The path is computed on first read, and later reads return the cached string. On
                // Windows it is CommonApplicationData, then PROGRAM_DATA_FOLDER, then Admin,
                // Certificates and Trust, joined with the platform separator.
                if (_trustCertificatesFolderPath == null)
                {
                    var adminFolderSpecial = GetAdminDataFolderByOs();

                    _trustCertificatesFolderPath = Path.Combine(MonFileUtils.GetFolderPathEx(adminFolderSpecial),
                                                              Core.Utils.MonMosUtils.PROGRAM_DATA_FOLDER,
                                                              Administrator.Utils.MonAdminUtils.ADMIN_FOLDER_NAME,
                                                              Administrator.Utils.MonAdminUtils.CERTIFICATES_FOLDER_NAME,
                                                              TRUSTED_CERTIFICATES_FOLDER_NAME);
                }

                return _trustCertificatesFolderPath;
            }
        }

        public static string RejectedCertificatesFolderPath
        {
            get
            {
                // Built the same way as the trusted path but ending in Reject, so both folders
                // share the same Certificates parent.
                if (_rejectCertificatesFolderPath == null)
                {
                    var adminFolderSpecial = GetAdminDataFolderByOs();

                    _rejectCertificatesFolderPath = Path.Combine(MonFileUtils.GetFolderPathEx(adminFolderSpecial),
                                                                 Core.Utils.MonMosUtils.PROGRAM_DATA_FOLDER,
                                                                 Administrator.Utils.MonAdminUtils.ADMIN_FOLDER_NAME,
                                                                 Administrator.Utils.MonAdminUtils.CERTIFICATES_FOLDER_NAME,
                                                                 REJECTED_CERTIFICATES_FOLDER_NAME);
                }

                return _rejectCertificatesFolderPath;
            }
        }

        public static List<FileDialogFilter> GetConfigFileFilter()
        {
            // Each filter helper builds a fresh list on every call, so a caller may change it
            // without affecting other callers. Extensions are given without a leading dot.
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                                                    {
                                                                                        Name = "Config File (*.cc)",
                                                                                        Extensions = new List<string>{ "cc" }
                                                                                    } };
        }

        public static string GetDefaultFileName(string prefix)
        {
            // The prefix is concatenated into the format string itself, so any braces in it are
            // read as format syntax. The timestamp is local time on a 24-hour clock, with
            // underscores in place of colons between hours, minutes and seconds.
            return string.Format(prefix + "_{0:yyyy-MM-dd_HH_mm_ss}",
                                 DateTime.Now);
        }

        public static List<FileDialogFilter> GetCsvFileFilter()
        {
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                                        {
                                                                            Name = "CSV File (*.csv)",
                                                                            Extensions = new List<string>{ "csv" }
                                                                        } };
        }

        public static object GetResource(string resourceKey)
        {
            // The lookup uses the theme variant active right now. If the key is not found, the out
            // value stays null and null is returned.
            Application.Current.Resources.TryGetResource(resourceKey, Application.Current.ActualThemeVariant, out object iconObject);

            return iconObject;
        }

        public static List<FileDialogFilter> GetDeviceIdFileFilter()
        {
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                                        {
                                                                            // The filter label is formatted from the same
                                                                            // constant as the extension, so changing the
                                                                            // constant updates both.
                                                                            Name = string.Format("Device ID files (*.{0})", DEVICE_ID_FILE_EXT_WITHOUT_DOT),
                                                                            Extensions = new List<string>{ DEVICE_ID_FILE_EXT_WITHOUT_DOT }
                                                                        } };
        }

        public static List<FileDialogFilter> GetJsFileFilters()
        {
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                                        {
                                                                            Name = string.Format("JavaScript Files (*.{0})", JS_FILES_EXTENSION_WITHOUT_DOT),
                                                                            Extensions = new List<string>{JS_FILES_EXTENSION_WITHOUT_DOT}
                                                                        } };
        }

        /// <summary>
        /// This entry is always placed first in the time-zone list, whatever UpdateTimeZones
        /// receives.
        /// </summary>
        private static readonly MonTimeZoneInfo LocalTimeZone = new MonTimeZoneInfo("LOCAL_TZ",
                                                                                      "[Local Time Zone]");

        private static IEnumerable<MonTimeZoneInfo> TimeZones = new List<MonTimeZoneInfo> { LocalTimeZone };

        /// <summary>
        /// Returns the current list reference. A later UpdateTimeZones assigns a new list, so
        /// enumerables fetched earlier keep their old contents.
        /// </summary>
        public static IEnumerable<MonTimeZoneInfo> GetTimeZones()
        {
            return TimeZones;
        }

        /// <summary>
        /// Replaces the list wholesale rather than merging. The result is LocalTimeZone followed by
        /// the given zones in their order, with no duplicate removal, and null input gives a list
        /// holding only the local entry.
        /// </summary>
        public static void UpdateTimeZones(IEnumerable<MonTimeZoneInfo> timeZones)
        {
            var timeZonesList = new List<MonTimeZoneInfo>();
            timeZonesList.Add(LocalTimeZone);
            if (timeZones != null)
            {
                timeZonesList.AddRange(timeZones);
            }

            TimeZones = timeZonesList;
        }

        public static List<FileDialogFilter> GetCrtFileFilters()
        {
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                            {
                                                               // The label reads X.509 Certificates
                                                               // (*.der;*.cer;*.crt), naming the same three
                                                               // extensions the filter accepts.
                                                               Name = string.Format("X.509 Certificates (*.{0};*.{1};*.{2})", 
                                                                                                 "der",
                                                                                                 "cer",
                                                                                                 "crt"),
                                                               Extensions = new List<string>{ "der",
                                                                                              "cer",
                                                                                              "crt"}
                                                            }
                                              };
        }

        public static List<FileDialogFilter> GetPfxFileFilters()
        {
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                {
                                                    Name = string.Format("X.509 Certificates (*.{0})",
                                                                         "pfx"),
                                                    Extensions = new List<string> { "pfx" }
                                                }
                                              };
        }

        public static List<FileDialogFilter> GetTextFileFilter()
        {
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                {
                                                    Name = "Text files (*.txt)",
                                                    Extensions = new List<string> { "txt" }
                                                }
                                              };
        }

        public static List<FileDialogFilter> GetLicenseFilters()
        {
            return new List<FileDialogFilter> { new FileDialogFilter()
                                                {
                                                    Name = "License files (*.lx2)",
                                                    Extensions = new List<string> { "lx2" }
                                                }
                                              };
        }

        public static void OpenWebPage(string url)
        {
            // Windows opens the URL through the shell's default handler. Linux and macOS pass it
            // to xdg-open or open, wrapped in double quotes as a single argument, and any other
            // platform gets InvalidOperationException.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                Process.Start("xdg-open", $"\"{url}\"");
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                Process.Start("open", $"\"{url}\"");
            }
            else
            {
                throw new InvalidOperationException("Not supported OS");
            }
        }

        public static bool ExtendClientArea { get; set; }

        /// <summary>
        /// These gestures are null until Program.Main assigns them with the platform's modifier
        /// key, and ExtendClientArea stays false until some caller sets it.
        /// </summary>
        public static KeyGesture CopyGesture { get; set; }

        public static KeyGesture CutGesture { get; set; }

        public static KeyGesture PasteGesture { get; set; }

        public static Environment.SpecialFolder GetAdminDataFolderByOs()
        {
            Environment.SpecialFolder adminFolderSpecial;

            // Windows uses the machine-wide application data folder and macOS the user's Documents
            // folder. Every other platform uses the per-user application data folder.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                adminFolderSpecial = Environment.SpecialFolder.CommonApplicationData;
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                adminFolderSpecial = Environment.SpecialFolder.MyDocuments;
            }
            else
            {
                adminFolderSpecial = Environment.SpecialFolder.ApplicationData;
            }

            return adminFolderSpecial;
        }

        /// <summary>
        /// Disposes the command only when it implements IDisposable, so a null or non-disposable
        /// command is a no-op.
        /// </summary>
        public static void DisposeCommand(this ICommand command)
        {
            (command as IDisposable)?.Dispose();
        }

        /// <summary>
        /// Creates a menu item with the given title and parameter, initializes it from the command
        /// observable, and adds it to the parent's items. The overload below does the same for a
        /// drop-down button parent.
        /// </summary>
        public static void AttachTo(this MonToolbarDropDownMenuItemViewModel parent, IObservable<ICommand> commandObservable, string title, object parameter)
        {
            var item = new MonToolbarDropDownMenuItemViewModel
                            {
                                Title = title,
                                CommandParameter = parameter
                            };
            // Initialize runs before the item is added, so the item is already set up by the time
            // it appears in the parent's collection.
            item.Initialize(commandObservable);
            parent.MenuItems.Add(item);
        }

        public static void AttachTo(this MonToolbarDropDownButtonViewModel parent, IObservable<ICommand> commandObservable, string title, object parameter)
        {
            var item = new MonToolbarDropDownMenuItemViewModel
                            {
                                Title = title,
                                CommandParameter = parameter
                            };
            item.Initialize(commandObservable);
            parent.MenuItems.Add(item);
        }
    }
}
