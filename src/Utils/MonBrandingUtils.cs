/*
 * Exposes the GUI application name from the current branding, read once.
 */
using Briretec.Common.Utils;

namespace Briretec.Mos.Administrator.Utils
{
    public static class MonBrandingUtils
    {
        public static readonly string FULL_APPLICATION_NAME = MonBranding.Current.GuiAppName;
    }
}
