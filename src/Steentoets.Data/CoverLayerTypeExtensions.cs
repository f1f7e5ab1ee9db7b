namespace Steentoets.Data
{
    public static class CoverLayerTypeExtensions
    {
        /// <summary>
        /// Determines whether the <paramref name="coverLayer"/> type is overlaging.
        /// </summary>
        /// <param name="coverLayer">The <see cref="CoverLayerType"/>.</param>
        /// <returns><c>true</c> when the layer type is PBA-overlaging, <c>false</c> otherwise.</returns>
        public static bool IsPBAOverlaging(this CoverLayerType coverLayer)
        {
            // A null layer throws instead of returning false.
            if (coverLayer == null) { throw new System.ArgumentNullException("coverLayer"); }
            // Only TertiaryID 3 yields true; every other value yields false.
            return (coverLayer.TertiaryID == 3);
        }
    }
}
