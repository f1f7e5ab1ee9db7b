/*
 * Deep-copies object graphs by reflection, and can also copy one object's state into an existing
 * object. Clone and CopyTo each start a map from every source object to its copy, keyed by
 * reference identity. Copy returns immutable or shared values as they are, reuses a copy already
 * made, and otherwise creates an array or an object without running its constructor. It records
 * that copy in the map before filling it, so cycles end at the recorded copy. CopyFields then
 * copies every instance field of the type and its base types, except fields marked NotSerialized.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Steentoets.Infrastructure
{
    /// <summary>
    /// Deep copies of object graphs. As serialisation did, a copy leaves out the fields marked
    /// [NonSerialized] (they keep their default value) and keeps shared and circular references.
    /// </summary>
    public static class ObjectCopier
    {
        public static T Clone<T>(T source)
        {
            // Keys are compared by reference, so an object reached twice gets one copy, and equal
            // but distinct objects get separate copies.
            return (T) Copy(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        }

        /// <summary>
        /// Copies the state of the source into the existing target.
        /// </summary>
        public static void CopyTo<T>(T source, T target)
        {
            // Seeding source to target makes references back to the source inside its graph point
            // at the target.
            var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { { source, target } };
            CopyFields(source, target, source.GetType(), copies);
        }

        private static object Copy(object source, IDictionary<object, object> copies)
        {
            // Strings are immutable, and members and delegates are shared rather than copied.
            if (source == null || source is string || source is MemberInfo || source is Delegate)
            {
                return source;
            }

            var type = source.GetType();
            if (type.IsPrimitive || type.IsEnum)
            {
                return source;
            }

            object copy;
            // A hit here closes a cycle or a shared reference.
            if (copies.TryGetValue(source, out copy))
            {
                return copy;
            }

            var array = source as Array;
            if (array != null)
            {
                // Clone keeps the rank, lengths and lower bounds; the loop then replaces each
                // element with its deep copy.
                var arrayCopy = (Array) array.Clone();
                // The array is registered before its elements, so an array that holds itself
                // resolves to its copy.
                copies.Add(source, arrayCopy);
                for (var i = 0; i < array.Length; i++)
                {
                    var index = GetIndices(array, i);
                    arrayCopy.SetValue(Copy(array.GetValue(index), copies), index);
                }

                return arrayCopy;
            }

            // No constructor runs, so field initialisers are skipped and skipped fields stay
            // default.
            copy = RuntimeHelpers.GetUninitializedObject(type);
            copies.Add(source, copy);
            CopyFields(source, copy, type, copies);
            return copy;
        }

        private static void CopyFields(object source, object target, Type type, IDictionary<object, object> copies)
        {
            for (; type != null; type = type.BaseType)
            {
                // DeclaredOnly returns one level per pass, so walking BaseType reaches private
                // fields of base classes.
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A skipped field keeps the target's current value: the default under Clone,
                    // the existing value under CopyTo.
                    if ((field.Attributes & FieldAttributes.NotSerialized) == 0)
                    {
                        field.SetValue(target, Copy(field.GetValue(source), copies));
                    }
                }
            }
        }

        private static int[] GetIndices(Array array, int position)
        {
            var index = new int[array.Rank];
            for (var dimension = array.Rank - 1; dimension >= 0; dimension--)
            {
                // The last dimension varies fastest: with lengths 2 and 3 and zero lower bounds,
                // position 4 gives 4 % 3 = 1, then 1 % 2 = 1, so index [1, 1].
                index[dimension] = array.GetLowerBound(dimension) + position % array.GetLength(dimension);
                position /= array.GetLength(dimension);
            }

            return index;
        }
    }
}
