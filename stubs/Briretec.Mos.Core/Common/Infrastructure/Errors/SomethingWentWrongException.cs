// Stand-in for the maker's common library: error for a state the code never expects.
using System;

namespace Briretec.Common.Infrastructure.Errors
{
    /// <summary>
    /// Thrown where the program reaches a state its design rules out (an unknown model type, a bad parameter...).
    /// </summary>
    public class SomethingWentWrongException : Exception
    {
        public SomethingWentWrongException(string message) : base(message)
        {
        }
    }
}
