using System.Collections.Generic;
using System.Linq;

namespace WallDesign
{
    /// <summary>Sequence helpers the add-in's files share.</summary>
    public static class LinqExtensions
    {
        /// <summary>The first item, or null when the sequence is empty.</summary>
        public static T FirstOrNull<T>(this IEnumerable<T> source) where T : class
        {
            return source.FirstOrDefault();
        }

        /// <summary>True when the sequence (a list, a string, ...) holds nothing or is null.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}
