/*
 * Holds one process-wide key and data pair in a static slot as an in-app clipboard. SetData
 * replaces the entry and Clear empties it; both first hand the outgoing data to the previous
 * entry's reset handler, if it had one. TryGetData returns the data only for an exact,
 * case-sensitive key match.
 */
using System;

namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonPseudoClipboard
   {
      private class MonPseudoClipboardInfo
      {
         public MonPseudoClipboardInfo(string key,
            object data,
            Action<MonPseudoClipboardReplaceDataArgs> resetDataHandler)
         {
            // Key must be non-blank and data non-null; the reset handler may be null.
            if (string.IsNullOrWhiteSpace(key))
               throw new ArgumentException(nameof(key));
            Key = key;
            Data = data ?? throw new ArgumentNullException(nameof(data));
            ResetDataHandler = resetDataHandler;
         }

         public string Key { get; }
         public object Data { get; }
         public Action<MonPseudoClipboardReplaceDataArgs> ResetDataHandler { get; }
      }

      #region Members

      private static MonPseudoClipboardInfo _info;

      #endregion

      #region Methods

      public static void SetData(string key,
         object data,
         Action<MonPseudoClipboardReplaceDataArgs> resetDataHandler)
      {
         // The old handler runs before the new key and data are checked, so a rejected call has
         // still notified it while the old entry stays in place.
         if (_info?.ResetDataHandler != null)
         {
            var args = new MonPseudoClipboardReplaceDataArgs(_info.Data);
            _info.ResetDataHandler(args);
         }

         _info = new MonPseudoClipboardInfo(key, data, resetDataHandler);
      }

      public static bool TryGetData(string key, out object data)
      {
         if (string.IsNullOrWhiteSpace(key))
            throw new ArgumentException(nameof(key));
         if (_info == null)
         {
            data = null;
            return false;
         }

         if (string.Equals(_info.Key, key, StringComparison.Ordinal))
         {
            data = _info.Data;
            return true;
         }

         data = null;
         return false;
      }

      public static void Clear()
      {
         if (_info?.ResetDataHandler != null)
         {
            var args = new MonPseudoClipboardReplaceDataArgs(_info.Data);
            _info.ResetDataHandler(args);
         }

         _info = null;
      }

      #endregion
   }
}
