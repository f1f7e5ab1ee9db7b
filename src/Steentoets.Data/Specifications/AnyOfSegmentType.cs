/*
 * Any-of specification over SegmentTypes; subclasses such as BinnenSegment fix the list of types.
 */
using Steentoets.Specification;

namespace Steentoets.Data.Specifications
{
    public class AnyOfSegmentType : AnyOfSpecification<SegmentTypes>
    {
        public AnyOfSegmentType(params SegmentTypes[] segmentTypes) : base(segmentTypes)
        {
        }
    }
}
