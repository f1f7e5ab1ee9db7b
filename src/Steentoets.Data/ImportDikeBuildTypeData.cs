/*
 * Holds imported dike build-up input, which ImportValidation.ValidateConfigurationStructureType
 * reads to choose the validated dike build type and its messages.
 */
using System.Collections.Generic;

namespace Steentoets.Data
{
    public class ImportDikeBuildTypeData
    {
        public double Bklei;

        public ConfigurationStructureType dijkopbouw { get; set; }

        public IEnumerable<SubSoilType> UnderLayerTypes { get; set; }

        public bool isToetsing { get; set; }

        public double D50klei { get; set; }

        public double D90klei { get; set; }

        public ClayQualityType Kleikwaliteit_ti { get; set; }
    }
}
