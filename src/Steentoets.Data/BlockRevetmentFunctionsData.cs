/*
 * Carries every input that BlockRevetmentFunctions.CalculateDOverFlow reads as settable
 * properties. The method uses them to choose between returning DOverWaves, the fixed value 99, or
 * D_i reduced by the flow term built from uStroom and delta.
 */
namespace Steentoets.Data
{
    public class BlockRevetmentFunctionsData
    {
        public double DOverWaves { get; set; }
        public bool IsStroming { get; set; }
        public double Zo { get; set; }
        public double Zb { get; set; }
        public double htoets { get; set; }
        public SegmentTypes segmenttype { get; set; }
        public bool IsToetsing { get; set; }
        public ExperienceRemainingTypes ScoreErvaringStroming { get; set; }
        public double D_i { get; set; }
        public double uStroom { get; set; }
        public double delta { get; set; }
        public double TopLayerTypeId { get; set; }

        public BlockRevetmentFunctionsData()
        {
        }
    }
}
