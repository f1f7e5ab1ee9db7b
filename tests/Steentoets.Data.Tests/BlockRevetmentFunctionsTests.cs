/*
 * Checks block-revetment formulas and interpolation helpers against fixed expected values with a
 * set number of decimal places. The filter and joint functions take plain numbers. The flow check
 * reads a data object that the test changes step by step between calls. Invalid results show up as
 * 1e30, or as an ArgumentException from Interpolate.
 */
using Steentoets.Data;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class BlockRevetmentFunctionsTests
    {
        /// <summary>
        /// Baseline for the flow check: flow on, a lower run-up segment, uStroom 2 and a DOverWaves
        /// of 0.25, the value the later asserts compare against.
        /// </summary>
        private static BlockRevetmentFunctionsData FlowData()
        {
            return new BlockRevetmentFunctionsData
            {
                IsStroming = true, Zo = 0, Zb = 1, htoets = 2, segmenttype = SegmentTypes.OnderBeloop,
                TopLayerTypeId = 26, D_i = 0.3, uStroom = 2, delta = 1.9, DOverWaves = 0.25
            };
        }

        [Fact]
        public void FilterAndJointFormulasGiveKnownValues()
        {
            Assert.Equal(0.0162278, BlockRevetmentFunctions.CalculateS(0.3, 0.3, 0.1), 6);
            // Af and Bf are computed once and passed to CalculateKf, so a change in either formula
            // also moves the Kf assert.
            var af = BlockRevetmentFunctions.CalculateAf(0.01, 0.35);
            var bf = BlockRevetmentFunctions.CalculateBf(0.01, 0.35);
            Assert.Equal(1.93062, af, 4);
            Assert.Equal(183.257, bf, 2);
            Assert.Equal(0.118448, BlockRevetmentFunctions.CalculateKf(af, bf), 5);
            // For these inputs GetBgat gives the invalid value 1e30 rather than a number.
            Assert.Equal(1e30, BlockRevetmentFunctions.GetBgat(0.01, 0.1, 1, 0.3, 0.01, 0, 0, 0, 0.6));
        }

        [Fact]
        public void DOverFlowDependsOnFlowAndExperience()
        {
            var data = FlowData();
            Assert.Equal(0.205784, BlockRevetmentFunctions.CalculateDOverFlow(data), 6);

            // With the slower flow of 0.5 the result falls back to the DOverWaves value of 0.25.
            data.uStroom = 0.5;
            Assert.Equal(0.25, BlockRevetmentFunctions.CalculateDOverFlow(data));

            data.IsToetsing = true;
            data.ScoreErvaringStroming = ExperienceRemainingTypes.Insufficient;
            // In an assessment with insufficient flow experience the result becomes 99.
            Assert.Equal(99, BlockRevetmentFunctions.CalculateDOverFlow(data));

            data.segmenttype = SegmentTypes.Kruin;
            // The same state on a crest segment gives 0.25 again, so the 99 applies only to the
            // earlier segment type.
            Assert.Equal(0.25, BlockRevetmentFunctions.CalculateDOverFlow(data));

            // Starts from a fresh baseline so the earlier changes don't mix with switching flow
            // off.
            data = FlowData();
            data.IsStroming = false;
            Assert.Equal(0.25, BlockRevetmentFunctions.CalculateDOverFlow(data));
        }

        [Fact]
        public void InterpolationAndAngles()
        {
            Assert.Equal(3.0, Mathematics.ExtraOrInterpolate(0, 2, 1, 2, 4), 10);
            // When the first two arguments are equal, ExtraOrInterpolate returns 1e30, while
            // Interpolate with the same input throws with a Dutch message.
            Assert.Equal(1e30, Mathematics.ExtraOrInterpolate(1, 1, 1, 2, 4));
            Assert.Equal(2.0, Mathematics.Interpolate(0, 2, 1, 2, 4));
            // The expected -170 is 190 minus 360.
            Assert.Equal(-170.0, Mathematics.ExtraOrInterpolateAnglesDeg(0, 2, 180, 200, 1), 6);
            var error = Assert.Throws<System.ArgumentException>(() => Mathematics.Interpolate(1, 1, 1, 2, 4));
            Assert.Equal("Interpoleren kan niet: de twee steunpunten vallen samen.", error.Message);
        }
    }
}
