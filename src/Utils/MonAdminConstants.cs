/*
 * Static store of UI constants and theme icons for the admin client. Each icon property looks up
 * its resource by key through MonAdminUtils.GetResource on first read and keeps the result in a
 * matching private field. Because of that lookup, icons must be read only after the Avalonia
 * application and its resources exist. The string constants hold fixed display texts, and the
 * numeric members hold fixed intervals and values.
 */
using System;
using Avalonia;

namespace Briretec.Mos.Administrator.Utils
{
    public static class MonAdminConstants
    {
        /// <summary>
        /// Each private field backs one icon property below and starts null. Only the first read of
        /// that property fills it, and nothing in this class resets it.
        /// </summary>
        static object _redCross;
        
        static object _tag16;

        static object _folder16;

        static object _devices16;

        static object _device16;

        static object _subDevice16; 

        static object _role16;

        static object _user16;

        static object _addAction16;

        static object _importAction16;

        static object _exportAction16;

        static object _groupActionAction16;

        static object _goOnline16;

        static object _timeSeries16;

        static object _scripts16;

        static object _expression16;

        static object _stores16;

        static object _store16;

        static object _certificate16;

        static object _statusOk16;

        static object _statusAlert16;

        static object _changePassword16;

        static object _refresh16;

        static object _statusInformation16;

        static object _statusWarning16;

        static object _save16;

        static object _uploadFile16;

        static object _translateDocument16;

        static object _helpAction16;

        static object _statusCritical16;

        static object _notSelectableDevice16;

        static object _notSelectableSubDevice16;

        /// <summary>
        /// A fixed 10 ms span. Being static readonly rather than const, it is a TimeSpan created
        /// once at type initialization.
        /// </summary>
        public static readonly TimeSpan AntiJitterSpan = TimeSpan.FromMilliseconds(10);

        public const string TAG_ROOT_NODE_TITLE = "Tags";

        public const string DEVICE_ROOT_NODE_TITLE = "Devices";

        public const string SECURITY_ROOT_NODE_TITLE = "Security";

        public const string TIME_SERIES_ROOT_NODE_TITLE = "Time Series";

        public const string SCRIPTS_ROOT_NODE_TITLE = "Scripts";

        public const string STORE_ROOT_NODE_TITLE = "Data Stores";

        public const string EXPRESSION_ROOT_NODE_TITLE = "Expressions";

        /// <summary>
        /// Literal display text including the parentheses, so any code that matches against it must
        /// use exactly this string.
        /// </summary>
        public const string NULL_SSL_NAME = "(Default)";

        public const string SELECTION_DOTS = "...";

        /// <summary>
        /// Both this and the next value are plain ints with no unit in their type, and their
        /// meaning comes from the code that reads them.
        /// </summary>
        public const int DELAY_TIME = 100;

        public const int MONITORING_UPDATE_RATE = 1000;

        /// <summary>
        /// Because ??= assigns only when the field is null, a lookup that yields null is not cached
        /// and runs again on every read. A non-null result is kept for the life of the process, so
        /// it reflects the theme variant that was active at that first successful read.
        /// </summary>
        public static object IconRedCross => _redCross ??=
                                                             MonAdminUtils.GetResource("RedCross");

        /// <summary>
        /// Icon properties return object rather than a typed image, so consumers must cast or bind
        /// to whatever the resource dictionary holds under the key.
        /// </summary>
        public static object IconTag16 => _tag16 ??=
                                                   MonAdminUtils.GetResource("Tag_16x"); 

        public static object IconFolder16 => _folder16 ??=
                                                   MonAdminUtils.GetResource("Folder_16x"); 

        public static object IconDevices16 => _devices16 ??=
                                                     MonAdminUtils.GetResource("Devices_16x");

        public static object IconDevice16 => _device16 ??=
                                                   MonAdminUtils.GetResource("Device_16x");

        public static object IconSubDevice16 => _subDevice16 ??=
                                                   MonAdminUtils.GetResource("SubDevice_16x");

        public static object IconRole16 => _role16 ??=
                                                   MonAdminUtils.GetResource("Roles_16x"); 

        public static object IconUser16 => _user16 ??=
                                                   MonAdminUtils.GetResource("User_16x"); 

        public static object IconAddAction16 => _addAction16 ??=
                                                    MonAdminUtils.GetResource("AddAction_16x");

        /// <summary>
        /// This key spells the size as _x16 rather than _16x, as do the export, group-action and
        /// help keys. The resource must be defined under exactly that spelling, because keys are
        /// matched as written.
        /// </summary>
        public static object IconImportAction16 => _importAction16 ??=
                                                    MonAdminUtils.GetResource("ImportAction_x16");

        public static object IconExportAction16 => _exportAction16 ??=
                                                    MonAdminUtils.GetResource("ExportAction_x16");

        public static object IconGroupActionAction16 => _groupActionAction16 ??=
                                                    MonAdminUtils.GetResource("GroupActionAction_x16");

        /// <summary>
        /// Keys need not match property names: this one reads GoOnlineTag_16x, and the
        /// critical-status icon reads StatusCriticalError_16x.
        /// </summary>
        public static object IconGoOnline16 => _goOnline16 ??=
                                                    MonAdminUtils.GetResource("GoOnlineTag_16x");

        public static object IconTimeSeries16 => _timeSeries16 ??=
                                                    MonAdminUtils.GetResource("TimeSeries_16x");

        public static object IconScripts16 => _scripts16 ??=
                                                    MonAdminUtils.GetResource("Scripts_16x");

        public static object IconExpression16 => _expression16 ??=
                                                    MonAdminUtils.GetResource("Expression_16x");

        public static object IconStores16 => _stores16 ??=
                                                    MonAdminUtils.GetResource("Stores_16x");

        public static object IconStore16 => _store16 ??=
                                                    MonAdminUtils.GetResource("Stores_16x");

        public static object IconCertificate16 => _certificate16 ??=
                                                    MonAdminUtils.GetResource("Certificate_16x");

        public static object IconStatusOk16 => _statusOk16 ??=
                                                    MonAdminUtils.GetResource("StatusOK_16x");

        public static object IconStatusAlert16 => _statusAlert16 ??=
                                                    MonAdminUtils.GetResource("StatusAlert_16x");

        public static object IconChangePassword16 => _changePassword16 ??=
                                                    MonAdminUtils.GetResource("ChangePassword_16x");

        public static object IconRefresh16 => _refresh16 ??=
                                                    MonAdminUtils.GetResource("Refresh_16x");

        public static object IconStatusInformation16 => _statusInformation16 ??=
                                                    MonAdminUtils.GetResource("StatusInformation_16x");

        public static object IconStatusWarning16 => _statusWarning16 ??=
                                                    MonAdminUtils.GetResource("StatusWarning_16x");

        public static object IconSave16 => _save16 ??=
                                                    MonAdminUtils.GetResource("Save_16x");

        public static object IconUploadFile16 => _uploadFile16 ??=
                                                    MonAdminUtils.GetResource("UploadFile_16x");

        public static object IconTranslateDocument16 => _translateDocument16 ??=
                                                    MonAdminUtils.GetResource("TranslateDocument_16x");

        public static object IconHelpAction16 => _helpAction16 ??=
                                                    MonAdminUtils.GetResource("HelpAction_x16");

        public static object IconStatusCritical16 => _statusCritical16 ??=
                                                    MonAdminUtils.GetResource("StatusCriticalError_16x");

        public static object IconNotSelectableDevice16 => _notSelectableDevice16 ??=
                                                    MonAdminUtils.GetResource("NotSelectableDevice_16x");

        public static object IconNotSelectableSubDevice16 => _notSelectableSubDevice16 ??=
                                                    MonAdminUtils.GetResource("NotSelectableSubDevice_16x");
    }
}
