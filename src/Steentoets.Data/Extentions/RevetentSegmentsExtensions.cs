/*
 * Filters sequences of revetment segments by an exact segment type, by an AnyOfSegmentType
 * specification, or by any predicate. Each method materialises its result with ToList, so callers
 * get a fixed list that does not re-run the filter when enumerated again or when the source
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Steentoets.Data.Specifications;

namespace Steentoets.Data
{
    [Serializable]
    public static class RevetentSegmentsExtensions
    {
        public static IEnumerable<RevetmentSegment> GetSegmentsBySegmentType(this IEnumerable<RevetmentSegment> segments, AnyOfSegmentType typeSpecification, Func<RevetmentSegment, bool> predicate = null)
        {
            // A null predicate means only the type test applies; otherwise a segment must pass
            // both.
            if (predicate == null)
            {
                return segments.Where(s => typeSpecification.IsSatisfiedBy(s.SegmentType)).ToList();
            }
            return segments.Where(s => typeSpecification.IsSatisfiedBy(s.SegmentType) && predicate(s)).ToList();
        }

        public static IEnumerable<RevetmentSegment> GetSegmentsBySegmentType(this IEnumerable<RevetmentSegment> segments, SegmentTypes type, Func<RevetmentSegment, bool> predicate = null)
        {
            if (predicate == null)
            {
                return segments.Where(s => s.SegmentType == type).ToList();
            }
            return segments.Where(s => s.SegmentType == type && predicate(s)).ToList();
        }

        public static IEnumerable<RevetmentSegment> GetSegmentsBy(this IEnumerable<RevetmentSegment> segments, Func<RevetmentSegment, bool> predicate)
        {
            return segments.Where(predicate).ToList();
        }
    }
}
