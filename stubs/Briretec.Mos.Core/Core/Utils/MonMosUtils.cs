// Stand-in for the maker's core library: general helpers of the object model.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Briretec.Mos.Core.Devices;
using Briretec.Mos.Core.ObjectModel;
using Briretec.Mos.Core.Permissions;
using Briretec.Mos.Core.Security;

namespace Briretec.Mos.Core.Utils
{
    /// <summary>
    /// General helpers of the object model: unique names, display names, sort weights, number tests.
    /// </summary>
    public static class MonMosUtils
    {
        /// <summary>
        /// Name of the programs' folder inside a system data folder (e.g. %ProgramData%\&lt;this&gt;\Admin).
        /// </summary>
        public const string PROGRAM_DATA_FOLDER = "Briretec";

        #region Numbers

        /// <summary>
        /// True for a value of an integral type (sbyte ... ulong, BigInteger).
        /// </summary>
        public static bool IsInteger(object value) =>
            value is sbyte or byte or short or ushort or int or uint or long or ulong or System.Numerics.BigInteger;

        /// <summary>
        /// True for a value of any numeric type, integral or not (float, double, decimal included).
        /// </summary>
        public static bool IsNumeric(object value) => IsInteger(value) || value is float or double or decimal or Half;

        #endregion

        #region Unique names

        /// <summary>
        /// The next free id made from <paramref name="template"/>: the template followed by one more than the
        /// highest number that follows the template in <paramref name="existingIds"/> (ignoring case), e.g.
        /// "trig" with {trig, trig1, trig4} gives "trig5", with no numbered id "trig1".
        /// </summary>
        public static MonTextId GetNextUniqueId(string template, IEnumerable<MonTextId> existingIds)
        {
            var pattern = new Regex("^" + Regex.Escape(template) + "([0-9]+)$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            long max = 0;
            foreach (var id in existingIds)
            {
                var match = pattern.Match(id?.Text ?? string.Empty);
                if (match.Success && long.TryParse(match.Groups[1].Value, out var number))
                    max = Math.Max(max, number);
            }
            return new MonTextId(template + (max + 1));
        }

        /// <summary>
        /// Final ids for new items: each wanted id is kept when it is free, otherwise its trailing number is
        /// raised until it is free ("input1" taken gives "input2"; "trig" taken gives "trig1"). An id is taken when
        /// <paramref name="containsId"/> says so, when it is one of <paramref name="existingNames"/> (compared
        /// ignoring case when <paramref name="ignoreCase"/> is true) or when an earlier new item got it.
        /// Answers one id per wanted name, in the same order.
        /// </summary>
        public static MonTextId[] EnsureNamesUniqueness(
            IEnumerable<(MonTextId, MonAlphanumericExpression)> existingNames,
            (MonTextId, MonAlphanumericExpression)[] newNames,
            Func<MonTextId, bool> containsId,
            bool ignoreCase = false)
        {
            var comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            var taken = new HashSet<string>(existingNames.Select(x => x.Item1.Text), comparer);
            bool IsTaken(string text) => taken.Contains(text) || (containsId?.Invoke(new MonTextId(text)) ?? false);

            var result = new MonTextId[newNames.Length];
            for (int i = 0; i < newNames.Length; i++)
            {
                var text = newNames[i].Item1.Text;
                if (IsTaken(text))
                {
                    var match = Regex.Match(text, "^(.*?)([0-9]*)$");
                    var prefix = match.Groups[1].Value;
                    long number = long.TryParse(match.Groups[2].Value, out var n) ? n : 0;
                    do
                    {
                        text = prefix + ++number;
                    } while (IsTaken(text));
                }
                taken.Add(text);
                result[i] = new MonTextId(text);
            }
            return result;
        }

        #endregion

        #region Display names

        /// <summary>
        /// Name of a kind of object for the user: the type's [DisplayName], otherwise its name without the
        /// "Mon"/"IMon" prefix split into words ("MonModbusTcpDevice" gives "Modbus Tcp Device").
        /// The short name drops a last word that only tells the kind ("Channel", "Device", "Data"), e.g.
        /// "Odbc Channel" gives "Odbc".
        /// </summary>
        public static string GetDisplayName(this Type type, bool shortName)
        {
            var name = type.GetCustomAttribute<DisplayNameAttribute>(true)?.DisplayName ?? SplitWords(TrimPrefix(type.Name));
            if (shortName)
            {
                var words = name.Split(' ');
                if (words.Length > 1 && KindWords.Contains(words[^1]))
                    name = string.Join(" ", words[..^1]);
            }
            return name;
        }

        /// <summary>
        /// Name of an enum member for the user: its [Display(Name)] / [DisplayName] / [Description], otherwise its
        /// name split into words ("ReadValue" gives "Read Value").
        /// </summary>
        public static string GetDisplayName(Type enumType, string memberName)
        {
            var field = enumType.GetField(memberName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
                return memberName;
            return field.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>()?.GetName()
                   ?? field.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName
                   ?? field.GetCustomAttribute<DescriptionAttribute>()?.Description
                   ?? SplitWords(memberName);
        }

        /// <summary>
        /// True when the enum member carries [Obsolete] (such members are no longer offered to the user).
        /// </summary>
        public static bool IsObsolete(Type enumType, string memberName) =>
            enumType.GetField(memberName, BindingFlags.Public | BindingFlags.Static)?.GetCustomAttribute<ObsoleteAttribute>() != null;

        private static readonly HashSet<string> KindWords = new HashSet<string> { "Channel", "Device", "Data" };

        private static string TrimPrefix(string name)
        {
            var tick = name.IndexOf('`');
            if (tick >= 0) name = name.Substring(0, tick);
            if (name.StartsWith("IMon", StringComparison.Ordinal)) return name.Substring(4);
            return name.StartsWith("Mon", StringComparison.Ordinal) ? name.Substring(3) : name;
        }

        // "ModbusTcpDevice" -> "Modbus Tcp Device", "IEC104PrimaryDevice" -> "IEC104 Primary Device".
        private static string SplitWords(string name) =>
            Regex.Replace(name, "(?<=[a-z])(?=[A-Z])|(?<=[A-Z0-9])(?=[A-Z][a-z])", " ");

        #endregion

        #region Client access

        /// <summary>
        /// Category of client access permissions that applies to a kind of object: devices (any
        /// <see cref="IMonDeviceBase"/>, also data connector channels), then by the namespace of the type: security
        /// (users, roles), tags, time series, stores, scripts.
        /// </summary>
        public static MonClientAccessCategory GetObjectAccessCategory(Type type)
        {
            if (typeof(IMonDeviceBase).IsAssignableFrom(type))
                return MonClientAccessCategory.Devices;
            var ns = type.Namespace ?? string.Empty;
            if (ns.StartsWith("Briretec.Mos.Core.Security", StringComparison.Ordinal)) return MonClientAccessCategory.Security;
            if (ns.StartsWith("Briretec.Mos.Core.Devices", StringComparison.Ordinal) || ns.StartsWith("Briretec.Mos.Devices", StringComparison.Ordinal))
                return MonClientAccessCategory.Devices;
            if (ns.StartsWith("Briretec.Mos.Core.Tags", StringComparison.Ordinal)) return MonClientAccessCategory.Tags;
            if (ns.StartsWith("Briretec.Mos.Core.TimeSeries", StringComparison.Ordinal)) return MonClientAccessCategory.TimeSeries;
            if (ns.StartsWith("Briretec.Mos.Core.Stores", StringComparison.Ordinal) || ns.StartsWith("Briretec.Mos.Stores", StringComparison.Ordinal))
                return MonClientAccessCategory.Stores;
            if (ns.StartsWith("Briretec.Mos.Core.Scripts", StringComparison.Ordinal)) return MonClientAccessCategory.Scripts;
            throw new ArgumentOutOfRangeException(nameof(type), $"No client access category for {type.Name}.");
        }

        /// <summary>
        /// True when the permission is offered for objects of the category: the permission member has no
        /// [Category], or its [Category] text lists the category's name (e.g. [Category("Tags, TimeSeries")]).
        /// </summary>
        public static bool IsVisiblePermission(MonClientAccessPermissions permission, MonClientAccessCategory category)
        {
            var field = typeof(MonClientAccessPermissions).GetField(permission.ToString(), BindingFlags.Public | BindingFlags.Static);
            var categories = field?.GetCustomAttribute<CategoryAttribute>()?.Category;
            return categories == null
                   || categories.Split(',').Any(x => string.Equals(x.Trim(), category.ToString(), StringComparison.Ordinal));
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Sort weight of a kind of object in trees: containers (the context, managers, groups, modules) get 0 and
        /// come before the items (1) they hold.
        /// </summary>
        public static int GetWeight(this MonObjectType objectType)
        {
            switch (objectType)
            {
                case MonObjectType.Context:
                case MonObjectType.DeviceManager:
                case MonObjectType.DeviceGroup:
                case MonObjectType.TagManager:
                case MonObjectType.TagGroup:
                case MonObjectType.ScriptManager:
                case MonObjectType.Module:
                case MonObjectType.ExpressionGroup:
                case MonObjectType.StoreManager:
                case MonObjectType.TimeSeriesManager:
                case MonObjectType.TimeSeriesGroup:
                case MonObjectType.SecurityManager:
                case MonObjectType.OpcUaManager:
                    return 0;
                default:
                    return 1;
            }
        }

        #endregion
    }
}
