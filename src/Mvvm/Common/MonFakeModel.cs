/*
 * Provides one shared placeholder object. The private constructor ensures Instance is the only
 * one.
 */
namespace Briretec.Mos.Administrator.Mvvm.Common
{
    public class MonFakeModel
    {
        private MonFakeModel()
        {
        }

        public static readonly MonFakeModel Instance = new MonFakeModel();
    }
}
