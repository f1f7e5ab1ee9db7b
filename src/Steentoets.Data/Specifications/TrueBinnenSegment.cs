namespace Steentoets.Data.Specifications
{
    /// <summary>
    /// The segment types of the inner slope itself, without the crest.
    /// </summary>
    public class TrueBinnenSegment : AnyOfSegmentType
    {
        /// <summary>
        /// SegmentTypes.Kruin is not one of these three types.
        /// </summary>
        public TrueBinnenSegment() : base(SegmentTypes.BinnenBerm, SegmentTypes.OnderBeloopBinnen, SegmentTypes.BovenBeloopBinnen)
        {
        }
    }
}
