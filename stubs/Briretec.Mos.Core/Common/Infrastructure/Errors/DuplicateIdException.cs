// Stand-in for the maker's common library: error for an id that is already taken.
using System;

namespace Briretec.Common.Infrastructure.Errors
{
    /// <summary>
    /// Thrown when an object is added to a collection that already holds an object with the same id.
    /// </summary>
    public class DuplicateIdException : Exception
    {
        public DuplicateIdException(object id) : base($"An item with the id '{id}' already exists.")
        {
            Id = id;
        }

        /// <summary>
        /// The id that was already taken.
        /// </summary>
        public object Id { get; }
    }
}
