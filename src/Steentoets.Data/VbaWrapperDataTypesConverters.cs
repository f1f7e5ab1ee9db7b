/*
 * Exposes the static DataTypesConverters functions as instance methods on a stateless object. Each
 * method passes its arguments straight to one static counterpart and returns that result
 * unchanged, so behaviour on null or odd input is whatever the static method does. Most methods
 * keep the target's name. The two filter-layer checks instead map onto the numbered
 * IsFilterLayer1Present and IsFilterLayer2Present.
 */
using System.Collections.Generic;

namespace Steentoets.Data
{
    /// <summary>
    /// Holds no fields, so any number of instances can be created and used interchangeably.
    /// </summary>
    public class VbaWrapperDataTypesConverters
    {
        public ClayQualityType ConvertToClayQualityType(string value)
        {
            return DataTypesConverters.ConvertToClayQualityType(value);
        }

        public ConfigurationStructureType ConvertToConfigurationStructureType(string value)
        {
            return DataTypesConverters.ConvertToConfigurationStructureType(value);
        }

        public IEnumerable<SubSoilType> ConvertToSubSoilTypes(string value)
        {
            return DataTypesConverters.ConvertToSubSoilTypes(value);
        }

        public bool IsClayLayerPresent(IEnumerable<SubSoilType> underlayertypes)
        {
            return DataTypesConverters.IsClayLayerPresent(underlayertypes);
        }

        /// <summary>
        /// The sand-layer decision also receives the structure type, which is passed through
        /// together with the three grain-size values.
        /// </summary>
        public bool IsSandLayerPresent(double D15Zand, double D50Zand, double D90Zand, ConfigurationStructureType dikebuildtype)
        {
            return DataTypesConverters.IsSandLayerPresent(D15Zand, D50Zand, D90Zand, dikebuildtype);
        }

        /// <summary>
        /// Is tweede Geotextiel aanwezig
        /// </summary>
        public bool IsGeoSecondGeoTextilePresent(IEnumerable<SubSoilType> underlayertypes)
        {
            return DataTypesConverters.IsGeoSecondGeoTextilePresent(underlayertypes);
        }

        /// <summary>
        /// Is eerste Geotextiel aanwezig
        /// </summary>
        public bool IsGeoFirstGeoTextilePresent(IEnumerable<SubSoilType> underlayertypes, double Tg_geo1_i, double Q_geo1_i, double H_geo1_i)
        {
            // The three numeric values are handed on in the same order as they are received.
            return DataTypesConverters.IsGeoFirstGeoTextilePresent(underlayertypes, Tg_geo1_i, Q_geo1_i, H_geo1_i);
        }

        public bool IsUpperFilterLayerPresent(List<SubSoilType> underlayertypes, double B1_i, double D15f1_i, double D50f1_i, double Nf1_i, ConfigurationStructureType DikebuildType)
        {
            // Forwards to IsFilterLayer1Present with the layer list and four numeric values. The
            // structure-type argument is not passed on.
            return DataTypesConverters.IsFilterLayer1Present(underlayertypes, B1_i, D15f1_i, D50f1_i, Nf1_i);
        }

        public bool IsSecondFilterLayerPresent(List<SubSoilType> underlayertypes, double B2_i, double D15f2_i, double D50f2_i, double Nf2_i)
        {
            // Forwards to IsFilterLayer2Present, taking the same shape of arguments as the
            // upper-layer check.
            return DataTypesConverters.IsFilterLayer2Present(underlayertypes, B2_i, D15f2_i, D50f2_i, Nf2_i);
        }

        public bool IsSandAsphaltLayerPresent(IEnumerable<SubSoilType> underlayertypes)
        {
            return DataTypesConverters.IsSandAsphaltLayerPresent(underlayertypes);
        }
    }
}
