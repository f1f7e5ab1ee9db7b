namespace Steentoets.Data.Specifications
{
    /// <summary>
    /// The segment types of the inner side of the profile, the crest included.
    /// </summary>
    public class BinnenSegment : AnyOfSegmentType
    {
        /// <summary>
        /// The crest is listed here, so a crest segment satisfies this specification.
        /// </summary>
        public BinnenSegment() : base(SegmentTypes.Kruin, SegmentTypes.BinnenBerm, SegmentTypes.OnderBeloopBinnen, SegmentTypes.BovenBeloopBinnen)
        {
        }
    }
}
