/*
 * Holds imported sub-layer input: the filter, geo and PBA values, the clay width, the top layer
 * type and the dike build type. ValidateSubSoilTypes reads these values to decide which layers to
 * insert and which warnings or errors to raise.
 */
using System.Collections.Generic;

namespace Steentoets.Data
{
    public class ImportUnderLayerTypesData
    {
        public double B1_i;

        public double D15f1_i;

        public double D50f1_i;

        public double H_geo1_i;
        public double H_geo2_i;

        public CoverLayerType Toplayertype { get; set; }

        public double Nf1_i;

        public double O90_geo2_i;
        public double Q_geo1_i;
        public double Q_geo2_i;

        public double Tg_geo1_i;
        public double Tg_geo2_i;

        public ConfigurationStructureType DikebuildType;

        public IEnumerable<SubSoilType> UnderLayerTypes { get; set; }

        public double BKlei { get; set; }

        public double D_PBA_ti { get; set; }

        public double D15_PBA { get; set; }
    }
}
