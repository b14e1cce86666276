// Stand-in for the maker's common library: file and folder helpers.
using System;
using System.IO;
using System.Linq;

namespace Briretec.Common.Utils
{
    /// <summary>
    /// File and folder helpers.
    /// </summary>
    public static class MonFileUtils
    {
        /// <summary>
        /// Path of a special folder. Unlike <see cref="Environment.GetFolderPath(Environment.SpecialFolder)"/>
        /// it never answers an empty string: a folder the system does not define falls back to the
        /// user's application data folder, then to the home folder.
        /// </summary>
        public static string GetFolderPathEx(Environment.SpecialFolder folder)
        {
            var path = Environment.GetFolderPath(folder, Environment.SpecialFolderOption.DoNotVerify);
            if (string.IsNullOrEmpty(path))
                path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            if (string.IsNullOrEmpty(path))
                path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return string.IsNullOrEmpty(path) ? Path.GetTempPath() : path;
        }

        /// <summary>
        /// Replaces every character that is not allowed in a file name (on any of the supported
        /// systems) by '_', e.g. "a/b:c.der" gives "a_b_c.der".
        /// </summary>
        public static string MakeValidFileName(string name)
        {
            var invalid = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToHashSet();
            return new string(name.Select(c => invalid.Contains(c) || char.IsControl(c) ? '_' : c).ToArray());
        }
    }
}
