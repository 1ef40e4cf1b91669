namespace Ralralor.Sri.Mapping.Api.Model
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Deep copies of entities
    /// </summary>
    public static class EntityCopyExtension
    {
        /// <summary>
        /// Creates a deep copy: every object reached from <paramref name="source"/> is copied, except immutable values.
        /// </summary>
        /// <typeparam name="T">The type of the entity.</typeparam>
        /// <param name="source">The source.</param>
        /// <returns>The copy, of the same runtime type.</returns>
        public static T CreateDeepCopy<T>(this T source)
        {
            return (T)Copy(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        /// <summary>
        /// Copies an object, reusing the copies already made.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="copies">The source objects to their copies.</param>
        /// <returns>The copy.</returns>
        private static object Copy(object source, IDictionary<object, object> copies)
        {
            if (source == null || IsImmutable(source.GetType()))
            {
                return source;
            }

            if (copies.TryGetValue(source, out var copy))
            {
                return copy;
            }

            var type = source.GetType();
            if (source is Array array)
            {
                var arrayCopy = (Array)array.Clone();
                copies.Add(source, arrayCopy);
                if (!IsImmutable(type.GetElementType()))
                {
                    for (var i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
                    }
                }

                return arrayCopy;
            }

            copy = RuntimeHelpers.GetUninitializedObject(type);
            copies.Add(source, copy);
            for (var current = type; current != null; current = current.BaseType)
            {
                foreach (var field in current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, Copy(field.GetValue(source), copies));
                }
            }

            return copy;
        }

        /// <summary>
        /// Determines whether values of the type can be shared by the copy.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns><c>true</c> if they need no copy.</returns>
        private static bool IsImmutable(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                   || type == typeof(DateTimeOffset) || type == typeof(Uri) || typeof(MemberInfo).IsAssignableFrom(type);
        }
    }
}
