/*
 * Maps each sub-layer type to a display name and a porosity through a static lookup array.
 * GetPorosityItem returns the first entry whose type matches, or null when none does. The granular
 * types carry a porosity. Geotextiel, BrickLayer, Clay, SandAsphalt, Sand and Unknown carry
 * CInvalid, so callers must check for that marker before using the value.
 */
using System.Linq;

namespace Steentoets.Data
{
        public class PorosityTable
        {
            public PorosityTable(SubSoilType underlayertype, string name, double porosity)
            {
                SubSoilType = underlayertype;
                Name = name;
                Porosity = porosity;
            }

            /// <summary>
            /// Leaves every get-only property at its default: the enum's zero value, a null Name
            /// and a porosity of 0.
            /// </summary>
            public PorosityTable()
            {
            }

            public SubSoilType SubSoilType { get; }

            public string Name { get; }

            public double Porosity { get; }

            public static PorosityTable GetPorosityItem(SubSoilType underlayertype)
            {
                return PreDefinedValues.FirstOrDefault(t => t.SubSoilType == underlayertype);
            }

            /// <summary>
            /// Lookup is a linear scan in this order, and each listed type appears once.
            /// </summary>
            public static PorosityTable[] PreDefinedValues =
            {
                new PorosityTable(SubSoilType.BrokenGravel, "Steenslag", 0.4),
                new PorosityTable(SubSoilType.MineStone, "Mijnsteen (breed gegradeerd)", 0.3),
                new PorosityTable(SubSoilType.Geotextiel, "geotextiel", InvalidValues.CInvalid),
                new PorosityTable(SubSoilType.Gravel, "grind", 0.4),
                new PorosityTable(SubSoilType.BrickLayer, "Vlijlaag (mits het minstens 2 lagen zijn en in goede staat)", InvalidValues.CInvalid),
                new PorosityTable(SubSoilType.Slag, "Slakken", 0.4),
                new PorosityTable(SubSoilType.BrickRubble, "Puin", 0.4),
                new PorosityTable(SubSoilType.Clay, "Klei", InvalidValues.CInvalid),
                new PorosityTable(SubSoilType.SandAsphalt, "ZandAsfalt", InvalidValues.CInvalid),
                new PorosityTable(SubSoilType.Sand, "Zand", InvalidValues.CInvalid),
                new PorosityTable(SubSoilType.Unknown, "Unknown", InvalidValues.CInvalid)
            };
        }
}
