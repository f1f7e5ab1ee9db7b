/*
 * Adds null-checked queries on one revetment segment: whether its cover layer material is
 * PBAOverlaging, and whether that holds while the segment's analysis type is SafetyAssessment.
 */
using System;

namespace Steentoets.Data
{
    public static class RevetmentSegmentExtensions
    {
        public static bool HasCoverLayerMaterialPBAOverlaging(this RevetmentSegment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }
            
            return segment.GetCoverLayer().CoverLayerData.CoverLayerMaterial.IsPBAOverlaging();
        }

        public static bool HasCoverLayerMaterialPBAOverlagingWithSafetyAssessment(this RevetmentSegment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }

            // The && short-circuits, so the analysis type is read only when the material test
            // passes.
            return segment.HasCoverLayerMaterialPBAOverlaging() && segment.GetAnalysisType() == AnalysisType.SafetyAssessment;
        }
    }
}
