/*
 * Holds a per-parameter table of safety factors and applies them to input values during design
 * analyses. The constructor first gives every enum value an identity entry. It then marks the
 * cover layer, filter and slip parameters as reducing and raises four multipliers. Apply checks
 * the analysis type and zero first, then hands the value to the entry's Transform, which divides
 * for reducing entries and otherwise multiplies and then adds or subtracts. Entries are mutable
 * reference objects, so changes made through Set, or through a FactorValues returned by Get,
 * affect later Apply calls.
 */
using System;
using System.Collections.Generic;

using Steentoets.Infrastructure;

namespace Steentoets.Data
{
    [Serializable]
    public class SafetyFactors
    {
        /// <summary>
        /// The constructor gives every enum value an entry, so lookups only fail for values outside
        /// the enum.
        /// </summary>
        private readonly IDictionary<SafetyFactorParameterTypes, FactorValues> lookupTable;

        public SafetyFactors()
        {
            lookupTable = new Dictionary<SafetyFactorParameterTypes, FactorValues>();

            // Each enum name must map to a distinct value, because Dictionary.Add throws on a
            // repeated key.
            foreach (var t in AllSafetyParameterTypes)
            {
                lookupTable.Add(t, new FactorValues { Addition = 0.0, Multiplication = 1.0, Reduction = false });
            }
            // These calls change the entries added above in place, and reducing entries divide by
            // the multiplier instead of multiplying by it.
            Set(SafetyFactorParameterTypes.CoverLayerThickness, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.CoverLayerStoneDensity, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.CoverLayerJointWidth, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.CoverLayerVgdMeasurement, 0.0, 1.0, true);

            Set(SafetyFactorParameterTypes.FilterTopLayerThickness, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.FilterThickness, 0.0, 1.0, true);

            Set(SafetyFactorParameterTypes.CoverLayerTeenBestorting, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.CoverLayerBreukSteenOverlaging, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.CoverLayerPBAtoplayer, 0.0, 1.0, true);

            Set(SafetyFactorParameterTypes.SlipTopLayerThickness, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.SlipStoneDensity, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.SlipTopFilterThickness, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.SlipSecondFilterThickness, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.SlipClayThickness, 0.0, 1.0, true);
            Set(SafetyFactorParameterTypes.SlipGrainSizeSand, 0.0, 1.0, true);

            // FactorValues is a class, so the indexer yields the stored object and this assignment
            // changes the table entry directly. With 1.2 and reduction on, a thickness of 0.3
            // becomes 0.3 / 1.2 - 0 = 0.25.
            lookupTable[SafetyFactorParameterTypes.CoverLayerThickness].Multiplication = 1.2;
            lookupTable[SafetyFactorParameterTypes.CoverLayerBreukSteenOverlaging].Multiplication = 1.1;
            lookupTable[SafetyFactorParameterTypes.CoverLayerTeenBestorting].Multiplication = 1.1;
            lookupTable[SafetyFactorParameterTypes.CoverLayerPBAtoplayer].Multiplication = 1.2;
        }

        public static IEnumerable<SafetyFactorParameterTypes> AllSafetyParameterTypes
        {
            get
            {
                var parameters = Enum.GetNames(typeof(SafetyFactorParameterTypes));
                foreach (var p in parameters)
                {
                    var type = (SafetyFactorParameterTypes) Enum.Parse(typeof(SafetyFactorParameterTypes), p);
                    yield return type;
                }
            }
        }

        public FactorValues Get(SafetyFactorParameterTypes safetyFactorParameter)
        {
            ThrowIfParameterNotFound(safetyFactorParameter);
            return lookupTable[safetyFactorParameter];
        }

        /// <summary>
        /// Updates an existing entry in place rather than replacing it, so a FactorValues obtained
        /// earlier from Get sees the new numbers.
        /// </summary>
        public void Set(SafetyFactorParameterTypes safetyParameterType, double addition = 0.0, double multiplication = 1.0, bool reducing = false)
        {
            ThrowIfMultiplicationIsLessThanOrEqualToZero(multiplication);
            FactorValues values;
            if (lookupTable.ContainsKey(safetyParameterType))
            {
                values = lookupTable[safetyParameterType];
            }
            else
            {
                values = new FactorValues();
                lookupTable.Add(safetyParameterType, values);
            }
            
            values.Addition = addition;
            values.Multiplication = multiplication;
            values.Reduction = reducing;
        }

        public double Apply(double value, SafetyFactorParameterTypes type, AnalysisType analysisType)
        {
            ThrowIfParameterNotFound(type);

            // Outside design analyses, and for values within 1e-10 of zero, the input passes
            // through unchanged, so a zero stays zero even with a nonzero Addition.
            if (analysisType != AnalysisType.Design) return value;
            if (Math.Abs(value - 0.0) < 1e-10) return value;
            
            var values = lookupTable[type];
            // Checked again here because Multiplication can be changed directly on a FactorValues
            // without going through Set.
            ThrowIfMultiplicationIsLessThanOrEqualToZero(values.Multiplication);

            return values.Transform(value);
        }

        public static string GetResourceString(string id)
        {
            return ResourceManager.GetResourceString(typeof(SafetyFactors).Assembly, id);
        }

        /// <summary>
        /// A multiplier of zero or below is rejected because Reduce divides by it.
        /// </summary>
        private static void ThrowIfMultiplicationIsLessThanOrEqualToZero(double multiplication)
        {
            if (multiplication <= 0.0)
            {
                throw new ArgumentException(ResourceManager.GetResourceString("SafetyFactorsSetMultiplicationArgumentMustBeGreaterThanZeroResourceId"), "multiplication");
            }
        }

        private void ThrowIfParameterNotFound(SafetyFactorParameterTypes type)
        {
            if (!lookupTable.ContainsKey(type))
            {
                throw new ArgumentException(string.Format(ResourceManager.GetResourceString("SafetyFactorParameterDoesNotExistInLookupTableResourceId"), type), "type");
            }
        }

        public class FactorValues
        {
            public double Multiplication { get; set; }
            public double Addition { get; set; }
            public bool Reduction { get; set; }

            public override string ToString()
            {
                return string.Format(" x * {0} + {1}", Multiplication, Addition);
            }

            internal double EnlargePositive(double value)
            {
                return value*Multiplication + Addition;
            }

            internal double EnlargeNegative(double value)
            {
                return value*Multiplication - Addition;
            }

            internal double Reduce(double value)
            {
                return value/Multiplication - Addition;
            }

            /// <summary>
            /// For non-reducing entries, positive values have Addition added and the rest have it
            /// subtracted, so a positive Addition pushes the value away from zero on both sides.
            /// For example, -2 with multiplier 1.5 and addition 0.1 gives -3.0 - 0.1 = -3.1.
            /// </summary>
            internal double Transform(double value)
            {
                // double.Epsilon is the smallest positive double, so every positive value above it
                // takes the first branch, while zero and negatives take the second.
                const double sufficientlyPositive = double.Epsilon;

                if (value > sufficientlyPositive)
                {
                    return Reduction && Multiplication > 0.0 ? Reduce(value) : EnlargePositive(value);
                }
                return Reduction && Multiplication > 0.0 ? Reduce(value) : EnlargeNegative(value);
            }
        }
    }
}
