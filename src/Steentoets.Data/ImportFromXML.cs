/*
 * Builds a new Area tree that mirrors the sub-areas, cross sections and segments of an input Area.
 * At each level it creates a new object, attaches it to its new parent, and copies at most one
 * value from the input. Sub-areas get no values. Cross sections get LevelToeDike through
 * SetBetaDikeNormal, and segments get AanlegJaar.
 */
namespace Steentoets.Data
{
    public class ImportFromXML
    {
        public Area MapModelAndInitialize(string xml)
        {
            var area = new Area();
            return MapDataModelAndInitialize(area);
        }

        public void ValidateDataModel(Area area) { }

        private Area MapDataModelAndInitialize(Area xmlInputArea)
        {
            var inputArea = new Area();

            var xmlInputSubAreas = xmlInputArea.SubAreas;
            foreach (var xmlInputSubArea in xmlInputSubAreas)
            {
                var subArea = new SubArea();
                // Each child is added to its parent before its values are set, so the output keeps
                // the input's nesting and foreach order.
                inputArea.Add(subArea);

                var xmlInputRevetmentCrossSections = xmlInputSubArea.RevetmentCrossSections;
                foreach (var xmlInputRevetmentCrossSection in xmlInputRevetmentCrossSections)
                {
                    var crossSectionInfo = new RevetmentCrossSectionInfo();
                    subArea.AddRevetmentCrossSectionInfo(crossSectionInfo);

                    crossSectionInfo.SetBetaDikeNormal(xmlInputRevetmentCrossSection.LevelToeDike);

                    var xmlInputRevetmentSegments = xmlInputRevetmentCrossSection.RevetmentSegments;
                    foreach (var xmlInputRevetmentSegment in xmlInputRevetmentSegments)
                    {
                        var segment = new RevetmentSegment();
                        crossSectionInfo.AddRevetmentSegment(segment);

                        segment.SetAanlegJaar(xmlInputRevetmentSegment.AanlegJaar);
                    }
                }
            }

            return inputArea;
        }
    }
}
