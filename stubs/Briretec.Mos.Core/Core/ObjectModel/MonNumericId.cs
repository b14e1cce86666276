// Stand-in for the maker's core library: identifiers of the object model.
namespace Briretec.Mos.Core.ObjectModel
{
    /// <summary>
    /// Numeric identifier (for example of an OPC UA alias).
    /// </summary>
    public sealed class MonNumericId : MonIdBase
    {
        public MonNumericId(int number)
        {
            Number = number;
        }

        /// <summary>
        /// The admin passes ids parsed as uint.
        /// </summary>
        public MonNumericId(uint number) : this((int)number)
        {
        }

        public int Number { get; }

        protected override object Key => Number;

        public override object RawValue => Number;
    }
}
