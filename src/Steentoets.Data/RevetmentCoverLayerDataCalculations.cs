/*
 * Derives two geometry values of the cover layer from the block size, joint widths, relative open
 * area and holes. Each method returns double.MinValue as a "cannot compute" marker when one of its
 * inputs fails the GreaterThanOrEqualTo(0.0) attribute, for example when an input still holds its
 * double.MinValue default.
 */
using System;
using System.Linq;
using Steentoets.Infrastructure;
using Steentoets.Specification;
using Steentoets.Specification.Validation;

namespace Steentoets.Data
{
    /// <summary>
    /// Data class for revetment cover layer
    /// </summary>
    public partial class RevetmentCoverLayerData : ILogAppender, ILogSubject
    {
        #region Methods

        /// <summary>
        /// Calculates the open spaces between the blocks
        /// </summary>
        public double CalculateS()
        {
            // RelativeOpenArea starts at double.MinValue, so the result stays double.MinValue
            // until a relative open area has been set or derived.
            return !(Validator.IsValid<RevetmentCoverLayerData, GreaterThanOrEqualToAttribute>(this, x => x.BlockLength) && Validator.IsValid<RevetmentCoverLayerData, GreaterThanOrEqualToAttribute>(this, x => x.BlockWidth) &&
                       Validator.IsValid<RevetmentCoverLayerData, GreaterThanOrEqualToAttribute>(this, x => x.RelativeOpenArea))
                       ? Double.MinValue
                       : BlockRevetmentFunctions.CalculateS(BlockWidth, BlockLength, RelativeOpenArea);
        }

        /// <summary>
        /// Gives value for Omega
        /// </summary>
        private double CalculateOmega()
        {
            // The joint widths also default to double.MinValue, so omega stays underived until
            // both widths are known.
            if (!(Validator.IsValid<RevetmentCoverLayerData, GreaterThanOrEqualToAttribute>(this, x => x.BlockLength) && Validator.IsValid<RevetmentCoverLayerData, GreaterThanOrEqualToAttribute>(this, x => x.BlockWidth) &&
                 Validator.IsValid<RevetmentCoverLayerData, GreaterThanOrEqualToAttribute>(this, x => x.WidthJointsParallelWaterLine) &&
                 Validator.IsValid<RevetmentCoverLayerData, GreaterThanOrEqualToAttribute>(this, x => x.WidthJointsPerpendicularWaterLine)))
            {
                return Double.MinValue;
            }
            double holesArea = 0;
            if (HolesPresent())
            {
                // Hole area here comes from each hole's CalculateGatOppervlakte, not from the
                // GatGrootte * GatAantal product used by HolesArea.
                holesArea += Holes.Sum(hole => hole.CalculateGatOppervlakte());
            }

            var parallelJointWidth = WidthJointsParallelWaterLine;
            var perpendicularJointWidth = WidthJointsPerpendicularWaterLine;
            // Open area (joints plus holes) divided by the area of one block-and-joint cell.
            // Example: blocks 0.3 by 0.3 with both joints 0.01 and no holes give (0.01*0.31 +
            // 0.01*0.3) / (0.31*0.31) = 0.0061 / 0.0961, about 0.063.
            var omega = (perpendicularJointWidth * (BlockWidth + parallelJointWidth) + parallelJointWidth * BlockLength + holesArea) / ((BlockWidth + parallelJointWidth) * (BlockLength + perpendicularJointWidth));

            // CoverLayerMaterial must be non-null here. PBA-overlaging materials use 80 % of the
            // geometric omega.
            return CoverLayerMaterial.IsPBAOverlaging() ? 0.8 * omega : omega;
        }
        #endregion Methods
    }
}
