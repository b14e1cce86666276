/*
 * Merges a fixed list of icon resource dictionaries into a caller-supplied resource dictionary.
 * PopulateIcons walks the name list in order, builds one URI per name, and adds a ResourceInclude
 * for each to the root's merged dictionaries.
 */
using System;
using Avalonia.Controls;
using Avalonia.Markup.Xaml.MarkupExtensions;

namespace CompiledAvaloniaXaml
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal partial class AvaloniaResources
    {
        /// <summary>
        /// The trailing slash lets names be appended directly, so "StatusOK" becomes
        /// ".../Resources/Icons/StatusOK.axaml".
        /// </summary>
        private const string IconsBaseUri = "avares://mosadmin/Resources/Icons/";

        /// <summary>
        /// Entries are file names without extension, and each one yields exactly one merged
        /// dictionary in this order.
        /// </summary>
        private static readonly string[] IconDictionaries =
        {
            "StatusCriticalError",
            "StatusInformation",
            "StatusOK",
            "StatusWarning",
            "StatusHelp",
            "Checkmark_16x",
            "Close",
            "Connect",
            "Cross",
            "Undo",
            "Redo",
            "Sync",
            "Upload",
            "Download",
            "General",
            "Devices",
            "User",
            "Roles",
            "Tags",
            "OpcUa",
            "TimeSeries",
            "Stores",
            "Scripts",
            "Folder",
            "FolderOpen",
            "Device",
            "SubDevice",
            "Actions",
            "Edit",
            "GoOnlineTag_16x",
            "StatusAlert",
            "Certificate",
            "ChangePassword",
            "Refresh",
            "Save",
            "UploadFile",
            "TranslateDocument",
            "Logo",
            "FileSecurity",
            "Copy",
            "StatusNo",
            "NextFrame",
            "OnDemand"
        };

        /// <summary>
        /// Each call appends to the existing merged dictionaries, so a second call on the same root
        /// adds every include again.
        /// </summary>
        public static void PopulateIcons(IServiceProvider serviceProvider, ResourceDictionary rootObject)
        {
            foreach (var name in IconDictionaries)
            {
                // The Uri constructor throws UriFormatException if a name makes the absolute URI
                // invalid, which stops the loop partway.
                var resourceInclude = new ResourceInclude
                {
                    Source = new Uri(IconsBaseUri + name + ".axaml")
                };
                rootObject.MergedDictionaries.Add(resourceInclude);
            }
        }
    }
}
