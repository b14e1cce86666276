/*
 * Carries the data being dropped from the pseudo clipboard to its reset handler.
 */
namespace Briretec.Mos.Administrator.Mvvm.Common
{
   public class MonPseudoClipboardReplaceDataArgs
   {
      public MonPseudoClipboardReplaceDataArgs(object data)
      {
         Data = data;
      }

      public object Data { get; }
   }
}
