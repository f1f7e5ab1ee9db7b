/*
 * Satisfied by a segment result whose block revetment type is Three or Six; every other type
 * fails.
 */
using Steentoets.Specification;

namespace Steentoets.Data.Specifications
{
    public class BlockThreeOrSix : SpecificationBase<RevetmentSegmentResult>
    {
        public override bool IsSatisfiedBy(RevetmentSegmentResult candidate)
        {
            return candidate.BlockRevetmentType == BlockRevetmentType.Three || candidate.BlockRevetmentType == BlockRevetmentType.Six;
        }
    }
}
