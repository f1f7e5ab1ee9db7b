/*
 * Holds a fixed catalog of revetment cover-layer types, each keyed by a primary, secondary and
 * tertiary integer code and carrying a name, block density, characteristic opening size and two
 * layout classifications. GetCoverLayerTypeByCode resolves an entry from the three integers and
 * GetCoverLayerTypeByName from a dotted string such as "27.13"; codes missing from the catalog
 * yield a fresh "Onbekende laag" placeholder coded 0,0,0. Several classification helpers
 * re-resolve the instance's own code against the catalog instead of reading its own properties.
 * FormattedCode turns the code into the decimal number that Code and the safety-assessment filter
 * use, and WriteDefinedList exports the catalog as semicolon-separated text.
 */
using Steentoets.Specification.Products;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Steentoets.Data
{
    /// <summary>
    /// One cover-layer kind, fixed after construction because every property is get-only. The
    /// lookups compare only PrimaryID, SecondaryID and TertiaryID, so two instances with the same
    /// three integers resolve to the same catalog entry even if their other fields differ.
    /// </summary>
    [Serializable]
    public class CoverLayerType
    {
        /// <summary>
        /// Stores the arguments as given, without validation. Density and opening size may be null,
        /// and ToCsvLine then writes them as empty fields. FormattedCode and
        /// GetCoverLayerTypeByName treat the secondary and tertiary parts as one decimal digit
        /// each, so a value of 10 or more there would not survive a round trip through the dotted
        /// form.
        /// </summary>
        public CoverLayerType(Int32 primaryID, Int32 secondaryID, Int32 tertiaryID, String name, Double? densityBlock, Double? characteristicOpeningSizeMM, CharacteristicOpeningSizeType characteristicOpeningSizeType, RevetmentLayoutType revetmentLayout, RevetmentHydraulicLayoutType revetmentHydraulicType)
        {
            PrimaryID = primaryID;
            SecondaryID = secondaryID;
            TertiaryID = tertiaryID;

            Name = name;
            DensityBlock = densityBlock;
            CharacteristicOpeningSizeType = characteristicOpeningSizeType;
            CharacteristicOpeningSizeMM = characteristicOpeningSizeMM;
            RevetmentLayout = revetmentLayout;
            RevetmentHydraulicType = revetmentHydraulicType;
        }

        /// <summary>
        /// Leaves every property at its default: codes 0, Name null, both nullable doubles null and
        /// each enum at its zero value. The code 0,0,0 is not in PreDefinedValues, so every
        /// catalog-based check on such an instance sees the "Onbekende laag" placeholder.
        /// </summary>
        public CoverLayerType()
        {
        }

        /// <summary>
        /// First part of the code, the number before the dot in FormattedCode. For example, every
        /// catalog entry with 27 has RevetmentLayout Columns, and every entry with 28 has Blocks or
        /// NorwegianStone.
        /// </summary>
        public Int32 PrimaryID { get; }

        /// <summary>
        /// Second part of the code, written as the first digit after the dot; for example, the 1 in
        /// 27.13.
        /// </summary>
        public Int32 SecondaryID { get; }

        /// <summary>
        /// Third part of the code, written as the second digit after the dot; for example, the 3 in
        /// 27.13. When it is zero, FormattedCode omits it. The catalog uses 0, 1, 2, 3 and 9.
        /// GetStabilityFactor and IsCoverLayerNotGroutedColumn single out 1 and 2, and
        /// IsReusedConcreteColumns singles out 9.
        /// </summary>
        public Int32 TertiaryID { get; }

        public String Name { get; }

        /// <summary>
        /// The catalog sets this for block, column and stone entries (2300 for concrete, 2900 for
        /// basalt, for example) and leaves it null for asphalt, grass, sand and similar layers. The
        /// CSV header in WriteDefinedList labels it kg/m3.
        /// </summary>
        public Double? DensityBlock { get; }

        public CharacteristicOpeningSizeType CharacteristicOpeningSizeType { get; }

        /// <summary>
        /// Every catalog entry whose CharacteristicOpeningSizeType is DefinedValue has a value here
        /// (from 20 to 100). Entries typed DefinedByJointWidth or Undefined leave it null. The CSV
        /// header labels it in millimetres.
        /// </summary>
        public Double? CharacteristicOpeningSizeMM { get; }

        public RevetmentLayoutType RevetmentLayout { get; }

        /// <summary>
        /// Layout and hydraulic type vary independently. Set natural stone 28,0,0 has layout Blocks
        /// but hydraulic type Columns. Grouted columns such as 27,1,1 keep layout Columns but have
        /// hydraulic type Blocks.
        /// </summary>
        public RevetmentHydraulicLayoutType RevetmentHydraulicType { get; }

        /// <summary>
        /// Looks up the catalog entry with this instance's code and checks whether its layout is
        /// Columns; this instance's own RevetmentLayout is not read. A code that is not in the
        /// catalog resolves to the placeholder, whose layout is Geen, so the result is false.
        /// Grouted variants such as 27,1,1 still return true.
        /// </summary>
        public bool IsCoverLayerColumn()
        {
            return GetCoverLayerTypeByCode(PrimaryID, SecondaryID, TertiaryID).RevetmentLayout == RevetmentLayoutType.Columns;
        }

        /// <summary>
        /// Narrows IsCoverLayerColumn by rejecting tertiary 1 and 2, which are the "ingegoten"
        /// (grouted) variants in the catalog. So 27,1,0, 27,1,3 and 27,1,9 pass, while 27,1,1 and
        /// 27,1,2 fail. Layers without a column layout fail at the first test, and the &amp;&amp;
        /// short-circuits past the tertiary checks.
        /// </summary>
        public bool IsCoverLayerNotGroutedColumn()
        {
            return IsCoverLayerColumn() && TertiaryID != 1 && TertiaryID != 2;
        }

        /// <summary>
        /// Decides eligibility by testing the decimal code from Code() against a fixed list. For
        /// example, 27,1,3 formats as "27.13", Code gives 27.13, and 27.13 is listed. 25,0,0 gives
        /// 25, which is not listed; only 25.1 is. An unknown code is tested with this instance's
        /// own parts, not the placeholder's.
        /// </summary>
        public bool IsCoverLayerSuitableForSafetyAssessment()
        {
            // The listed numbers must be written the way FormattedCode formats codes. A code with
            // tertiary zero such as 27,1,0 appears as 27.1, never 27.10, and 26,0,1 appears as
            // 26.01. A new catalog entry that should qualify needs its code added here in that
            // same form.
            var soorten = new Steentoets.Specification.SpecificationBase<double>[] {
                new Steentoets.Specification.AnyOfSpecification<double>(10,11,11.1,11.2,11.3,11.4,11.5,11.6,11.7,11.51,11.03,
                11.13,11.23,11.33,11.43,11.53,11.63,11.73,12,13,17,25.1,26,26.01,26.02,26.03,26.1,26.11,26.12,26.13,27,
                27.01,27.02,27.03,27.09,27.1,27.2,27.3,27.4,27.5,27.6,27.7,27.8,27.9,27.11,27.21,27.31,27.41,27.51,27.61,
                27.71,27.81,27.91,27.12,27.22,27.32,27.42,27.52,27.62,27.72,27.82,27.92,27.13,27.23,27.33,27.43,27.53,27.63,
                27.73,27.83,27.93,27.19,27.29,27.39,27.49,27.59,27.69,27.79,27.89,27.99,28,28.01,28.02,28.03,28.1,28.2,28.3,
                28.4,28.5,28.6,28.11,28.21,28.31,28.41,28.51,28.61,28.12,28.22,28.32,28.42,28.52,28.62,28.13,28.23,28.33,28.43,
                28.53,28.63,29,29.03,32,32.03,35,37,37.01,37.02,37.03,37.09,37.1,37.11,37.12,37.13,37.19)
            };

            // Only the first element of the array is evaluated. The result is whatever that
            // specification's IsSatisfiedBy reports for Code(), and any element added after it
            // would have no effect.
            return soorten[0].IsSatisfiedBy(Code());
        }

        /// <summary>
        /// Parses FormattedCode with the invariant culture, so the dot is read as the decimal
        /// separator under any current culture. For example, 26,0,3 becomes "26.03" and then 26.03,
        /// and 27,1,0 becomes "27.1" and then 27.1.
        /// </summary>
        public double Code()
        {
            return Convert.ToDouble(FormattedCode(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Works like Code but uses FormattedCode2Digits, so the tertiary part is dropped. For
        /// example, 27,1,3 and 27,1,9 both give 27.1, and 26,0,3 gives 26. Distinct catalog entries
        /// can therefore share a value here.
        /// </summary>
        public double Code2IDs()
        {
            return Convert.ToDouble(FormattedCode2Digits(), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// SecondaryID is not checked, so reused variants such as 27.19 and 37.19 also match, not
        /// just the two codes named below. Any primary other than 27 or 37 returns false even when
        /// the tertiary is 9.
        /// </summary>
        public bool IsReusedConcreteColumns()
        {
            // Code == 27.09 & 37.09
            return TertiaryID == 9 && (PrimaryID == 27 || PrimaryID == 37);
        }

        /// <summary>
        /// Splits a dotted code such as "27.13" into 27, 1 and 3 and resolves it through
        /// GetCoverLayerTypeByCode, so an unlisted code returns the placeholder. Only the first two
        /// characters after the first dot are read: "27.139" is treated as 27.13, and anything
        /// after a second dot is ignored. "27.1" and "27.10" both become 27,1,0. "11.02" becomes
        /// 11,0,2, which is not in the catalog. A null argument throws in Split.
        /// </summary>
        public static CoverLayerType GetCoverLayerTypeByName(string value)
        {
            //E.g. '11.02'
            string[] values = value.Split('.');
            // An empty or whitespace-only string gives primary 0. Split then returns one part, so
            // secondary and tertiary stay 0 and the result is the placeholder. The untrimmed first
            // part goes to Convert.ToInt32, which accepts surrounding whitespace but throws
            // FormatException on other non-digits.
            Int32 primary = value.Trim().Length == 0 ? 0 : Convert.ToInt32(values[0], CultureInfo.InvariantCulture);
            Int32 secondary = 0;
            Int32 tertiary = 0;

            // There is a second part only when the string contains a dot. "27." gives an empty
            // second part, which matches neither branch, so secondary and tertiary stay 0.
            if (values.Count() > 1)
            {
                // With two or more characters, the first is the secondary digit and the second the
                // tertiary digit. This mirrors what FormattedCode writes when TertiaryID is not
                // zero.
                if (values[1].Length > 1)
                {
                    string tertiaryDigit = values[1][1].ToString(CultureInfo.InvariantCulture);
                    string secondaryDigit = values[1][0].ToString(CultureInfo.InvariantCulture);
                    // Each digit is converted on its own, so a letter in either position, as in
                    // "27.1a", makes Convert.ToInt32 throw FormatException.
                    tertiary = Convert.ToInt32(tertiaryDigit, CultureInfo.InvariantCulture);
                    secondary = Convert.ToInt32(secondaryDigit, CultureInfo.InvariantCulture);
                }

                // A single character is the secondary part alone, which is how FormattedCode
                // writes a code with TertiaryID 0. For example, "26.1" maps to 26,1,0.
                if (values[1].Length == 1)
                {
                    secondary = Convert.ToInt32(values[1], CultureInfo.InvariantCulture);
                }
            }

            return GetCoverLayerTypeByCode(primary, secondary, tertiary);
        }

        /// <summary>
        /// Searches PreDefinedValues in list order for an entry matching all three parts and
        /// returns the first match. That match is the shared catalog instance, not a copy.
        /// </summary>
        public static CoverLayerType GetCoverLayerTypeByCode(int primaryID, int secondaryID, int tertiaryID)
        {
            var coverLayerType = PreDefinedValues.FirstOrDefault(t => t.PrimaryID == primaryID && t.SecondaryID == secondaryID && t.TertiaryID == tertiaryID);

            // A new placeholder is built on every miss and never added to the catalog. Two
            // placeholders are therefore different objects, and callers should compare codes
            // rather than references.
            if (coverLayerType == null)
            {
                // The placeholder has code 0,0,0, null density and opening size, and layout and
                // hydraulic types Geen, so every classification helper returns false for it.
                coverLayerType = new CoverLayerType(0, 0, 0, "Onbekende laag", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Geen);
            }
            return coverLayerType;
        }

        /// <summary>
        /// Returns 1 unless the code is one of the listed products with tertiary 0 or 3; tertiary
        /// 1, 2 and 9 skip the switch. The key packs the code into one integer as primary*100 +
        /// secondary*10 + tertiary. For example, 27,4,3 gives 2700 + 40 + 3 = 2743, which maps to
        /// 1.19. Unlike the column checks, this reads the instance's own fields and does not
        /// consult the catalog.
        /// </summary>
        public double GetStabilityFactor()
        {
            double dblStabiliteitsFactor;
            //default StabilityFactor for every non-concrete coverlayer
            dblStabiliteitsFactor = 1;

            //check that this element is a concrete product
            if ((TertiaryID != 1) &&
                (TertiaryID != 2) &&
                (TertiaryID != 9))
            {
                // The packed key is unique only while secondary and tertiary are single digits, as
                // they are in every catalog entry. A code such as 27,10,0 would pack to 2800, the
                // same key as 28,0,0.
                switch (PrimaryID * 100 + SecondaryID * 10 + TertiaryID)
                {
                    // Each product has two cases, its plain form (tertiary 0) and its PBA-overlaid
                    // form (tertiary 3), and both share one factor. Here those are 27,1,0 and
                    // 27,1,3.
                    case 2710:
                    case 2713:
                        dblStabiliteitsFactor = 0.98;
                        break;

                    // These two codes are set to 1 explicitly, which equals the default, so the
                    // result would be the same without these cases.
                    case 2730:
                    case 2733:
                        dblStabiliteitsFactor = 1;
                        break;

                    case 2740:
                    case 2743:
                        dblStabiliteitsFactor = 1.19;
                        break;

                    case 2750:
                    case 2753:
                        dblStabiliteitsFactor = 1.17;
                        break;

                    case 2760:
                    case 2763:
                        dblStabiliteitsFactor = 1.19;
                        break;

                    case 2770:
                    case 2773:
                        dblStabiliteitsFactor = 1.18;
                        break;

                    case 2780:
                    case 2783:
                        dblStabiliteitsFactor = 0.89;
                        break;

                    case 2790:
                    case 2793:
                        dblStabiliteitsFactor = 1.35;
                        break;

                    // Only the two column-layout entries of primary 11, namely 11,6 and 11,7 with
                    // tertiary 0 or 3, get a factor here. Every other 11 code keeps 1.
                    case 1160:
                    case 1163:
                        dblStabiliteitsFactor = 0.89;
                        break;

                    case 1170:
                    case 1173:
                        dblStabiliteitsFactor = 0.7;
                        break;

                    // Of the 37 codes, only 37,1 with tertiary 0 or 3 has a factor. 37,0,0 falls
                    // through to 1, as do 27,0,0 and 27,2,0.
                    case 3710:
                    case 3713:
                        dblStabiliteitsFactor = 1.37;
                        break;
                }
            }
            return dblStabiliteitsFactor;
        }

        /// <summary>
        /// Ignores this object's own fields and forwards the given code to the static
        /// GetCoverLayerTypeByCode. It therefore needs an instance to be called on, even one made
        /// by the parameterless constructor.
        /// </summary>
        public CoverLayerType VBA_GetTopLayerTypeByCode(Int32 primaryID, Int32 secondaryID, Int32 tertiaryID)
        {
            return GetCoverLayerTypeByCode(primaryID, secondaryID, tertiaryID);
        }

        /// <summary>
        /// Every code triple appears exactly once, and 0,0,0 is absent, so the placeholder never
        /// collides with a real entry. List order is the lookup order and the export order, which
        /// is why the 37 entries come between 27 and 28 in WriteDefinedList output. Every entry
        /// with tertiary 1 or 2 has opening-size type NotApplicable and hydraulic type Blocks.
        /// </summary>
        public static IEnumerable<CoverLayerType> PreDefinedValues = new List<CoverLayerType> {
            new CoverLayerType(1, 0, 0, "Asfaltbeton", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(2, 0, 0, "Mastiek", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(3, 0, 0, "Dicht steenasfalt", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(4, 0, 0, "Open geprefabriceerde steenasfaltmatten", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(5, 0, 0, "Open steenasfalt", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(6, 0, 0, "Zandasfalt (tijdelijk of in onderlaag)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(7, 0, 0, "Breuksteen, gepenetreerd met asfalt (vol en zat)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(8, 0, 0, "Baksteen/betonsteen, gepenetreerd met asfalt (vol en zat)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.SandAsphalt, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(9, 0, 0, "Breuksteen, gepenetreerd met asfalt (patroonpenetratie)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(10, 0, 0, "Betonblokken met afgeschuinde hoeken of gaten erin", 2300,  null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 0, 0, "Betonblokken zonder openingen", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 0, 3, "Betonblokken zonder openingen, overlaagd met PBA", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 1, 0, "Haringmanblokken (uitsparing verdisconteerd in soortelijke massa)", 2200, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 1, 3, "Haringmanblokken (uitsparing verdisconteerd in soortelijke massa), overlaagd met PBA", 2200, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 2, 0, "Diaboolblokken", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 2, 3, "Diaboolblokken, overlaagd met PBA", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 3, 0, "Plat gezette blokken met afstandhouders", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 3, 3, "Plat gezette blokken met afstandhouders, overlaagd met PBA", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 4, 0, "Blokken op hun kant", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 4, 3, "Blokken op hun kant, overlaagd met PBA", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 5, 0, "Blokken op hun kant met afstandhouders", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 5, 1, "Blokken op hun kant met afstandhouders en ingegoten met gietasfalt", 2300, null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 5, 3, "Blokken op hun kant met afstandhouders, overlaagd met PBA", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(11, 6, 0, "Verkalit mgv", 2300, 20, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(11, 6, 3, "Verkalit mgv, overlaagd met PBA", 2300, 20, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(11, 7, 0, "Verkalit GOR", 2300, 20, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(11, 7, 3, "Verkalit GOR, overlaagd met PBA", 2300, 20, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(12, 0, 0, "Open blokkenmatten, afgestrooid met granulair materiaal", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns) ,
            new CoverLayerType(13, 0, 0, "Blokkenmatten zonder openingen", 2300, null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(14, 0, 0, "Betonplaten van cementbeton of gesloten colloidaal beton, (in situ gestort)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.ConcretePlates, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(15, 0, 0, "Colloidaal beton, (open structuur)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.ConcretePlates, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(16, 0, 0, "Betonplaten, (prefab)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.ConcretePlates, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(17, 0, 0, "Doorgroeisteen, beton", 2300, null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(18, 0, 0, "Breuksteen, gepenetreerd met cementbeton of colloidaal beton, (vol en zat)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.ConcretePlates, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(19, 0, 0, "Breuksteen, met patroonpenetratie van cementbeton of colloidaal beton", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(20, 0, 0, "Gras, gezaaid", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(21, 0, 0, "Gras, zoden of gezaaid, in kunstofmatten", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(22, 0, 0, "Bestorting van grof grind en andere granulaire materialen", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(23, 0, 0, "Grove granulaire materialen c.q. breuksteen verpakt in metaalgaas", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(24, 0, 0, "Fijne granulaire materialen c.q. zand/grind verpakt in geotextiel", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(25, 0, 0, "Breuksteen, (stortsteen)", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(25, 1, 0, "Breuksteenoverlaging, teenbestorting", 2650, null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Breuksteen, RevetmentHydraulicLayoutType.BreukSteen),
            new CoverLayerType(26, 0, 0, "Basalt, gezet", 2900, 70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(26, 0, 1, "Basalt, gezet, ingegoten met gietasfalt", 2900, null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(26, 0, 2, "Basalt, gezet, ingegoten met colloidaal beton of cementbeton", 2900, null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(26, 0, 3, "Basalt, gezet, overlaagd met PBA", 2900, 70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(26, 1, 0, "Basalt, waarbij op een apart terrein de slechte zuilen eruit gehaald zijn", 2900, 70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(26, 1, 1, "Basalt, zonder slechte zuilen, ingegoten met gietasfalt", 2900, null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(26, 1, 2, "Basalt, zonder slechte zuilen, ingegoten met beton", 	2900, 	null, CharacteristicOpeningSizeType.NotApplicable, 	RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(26, 1, 3, "Basalt, zonder slechte zuilen, overlaagd met PBA",	 	2900,	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 0, 0, "Betonzuilen en andere niet rechthoekige blokken",	 	2300,	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 0, 1, "Betonzuilen of niet rechthoekige blokken, ingegoten met gietasfalt",	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 0, 2, "Betonzuilen of niet rechthoekige blokken, ingegoten met beton",	 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 0, 3, "Betonzuilen of niet rechthoekige blokken, overlaagd met PBA",	 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 0, 9, "Hergebruikte betonzuilen", 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 1, 0, "Basalton", 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 1, 1, "Basalton, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 1, 2, "Basalton, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 1, 3, "Basalton, overlaagd met PBA", 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 1, 9, "Hergebruikte Basalton", 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 2, 0, "PIT Polygoon zuilen", 	2300, 	50, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 2, 1, "PIT Polygoon zuilen, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 2, 2, "PIT Polygoon zuilen, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 2, 3, "PIT Polygoon zuilen, overlaagd met PBA", 	2300, 	50, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 2, 9, "Hergebruikte PIT Polygoon zuilen", 	2300, 	50, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 3, 0, "Hydroblock", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 3, 1, "Hydroblock, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 3, 2, "Hydroblock, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 3, 3, "Hydroblock, overlaagd met PBA", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 3, 9, "Hergebruikte Hydroblock", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 4, 0, "Ronaton", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 4, 1, "Ronaton, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 4, 2, "Ronaton, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 4, 3, "Ronaton, overlaagd met PBA", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 4, 9, "Hergebruikte Ronaton", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 5, 0, "C-Star", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 5, 1, "C-Star, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 5, 2, "C-Star, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 5, 3, "C-Star, overlaagd met PBA", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 5, 9, "Hergebruikte C-Star", 	2300, 	60, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 6, 0, "Hillblock", 	2300, 	50, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 6, 1, "Hillblock, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 6, 2, "Hillblock, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 6, 3, "Hillblock, overlaagd met PBA", 	2300, 	50, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 6, 9, "Hergebruikte Hillblock", 	2300, 	50, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 7, 0, "Basalton +", 	2300, 	40, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 7, 1, "Basalton +, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 7, 2, "Basalton +, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 7, 3, "Basalton +, overlaagd met PBA", 	2300, 	40, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 7, 9, "Hergebruikte Basalton +", 	2300, 	40, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 8, 0, "Ronataille", 	2300, 	30, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 8, 1, "Ronataille, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 8, 2, "Ronataille, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 8, 3, "Ronataille, overlaagd met PBA", 	2300, 	30, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 8, 9, "Hergebruikte Ronataille", 	2300, 	30, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 9, 0, "Hillblock 2.0", 	2300, 	40, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 9, 1, "Hillblock 2.0, ingegoten met gietasfalt", 	2300, 	40, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 9, 2, "Hillblock 2.0, ingegoten met beton", 	2300, 	40, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(27, 9, 3, "Hillblock 2.0, overlaagd met PBA", 	2300, 	40, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(27, 9, 9, "Hergebruikte Hillblock 2.0", 	2300, 	40, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(37, 0, 0, "Betonzuilen en andere niet rechthoekige blokken, vervolg", 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(37, 0, 1, "Betonzuilen of niet rechthoekige blokken, vervolg, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(37, 0, 2, "Betonzuilen of niet rechthoekige blokken, vervolg, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(37, 0, 3, "Betonzuilen of niet rechthoekige blokken, vervolg, overlaagd met PBA", 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(37, 0, 9, "Hergebruikte betonzuilen, vervolg", 	2300, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(37, 1, 0, "Quattroblocks", 	2300, 	45, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(37, 1, 1, "Quattroblocks, ingegoten met gietasfalt", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(37, 1, 2, "Quattroblocks, ingegoten met beton", 	2300, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(37, 1, 3, "Quattroblocks, overlaagd met PBA", 	2300, 	45, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(37, 1, 9, "Hergebruikte Quattroblocks", 	2300, 	45, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Columns, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 0, 0, "Natuursteen, gezet", 	2500, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 0, 1, "Natuursteen, gezet, en ingegoten met gietasfalt", 	2500, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 0, 2, "Natuursteen, gezet, en ingegoten met beton", 	2500, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 0, 3, "Natuursteen, gezet, overlaagd met PBA", 	2500, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 1, 0, "Vilvoordse", 	2500, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 1, 1, "Vilvoordse, ingegoten met gietasfalt", 	2500, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 1, 2, "Vilvoordse, ingegoten met beton", 	2500, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 1, 3, "Vilvoordse, overlaagd met PBA", 	2500, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 2, 0, "Lessinische", 	2500, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 2, 1, "Lessinische, ingegoten met gietasfalt", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 2, 2, "Lessinische, ingegoten met beton", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 2, 3, "Lessinische, overlaagd met PBA", 	2500, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 3, 0, "Doornikse", 	2600, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 3, 1, "Doornikse, ingegoten met gietasfalt", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 3, 2, "Doornikse, ingegoten met beton", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 3, 3, "Doornikse, overlaagd met PBA", 	2600, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 4, 0, "Petit graniet", 	2600, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 4, 1, "Petit graniet, ingegoten met gietasfalt", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 4, 2, "Petit graniet, ingegoten met beton", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 4, 3, "Petit graniet, overlaagd met PBA", 	2600, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 5, 0, "Graniet", 	2600, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 5, 1, "Graniet, ingegoten met gietasfalt", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 5, 2, "Graniet, ingegoten met beton", 	2600, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 5, 3, "Graniet, overlaagd met PBA", 	2600, 	70, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 6, 0, "Noorse steen", 	2500, 	100, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(28, 6, 1, "Noorse steen, ingegoten met gietasfalt", 	2500, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 6, 2, "Noorse steen, ingegoten met beton", 	2500, 	null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(28, 6, 3, "Noorse steen, overlaagd met PBA", 	2500, 	100, CharacteristicOpeningSizeType.DefinedValue, RevetmentLayoutType.NorwegianStone, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(29, 0, 0, "Koperslakblokken", 	2500, 	null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(29, 0, 3, "Koperslakblokken, overlaagd met PBA", 	2500, 	null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(30, 0, 0, "Klei onder zand", 	null, 	null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(31, 0, 0, "Bestorting van natuursteenmassa", 	null, 	null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(32, 0, 0, "Klinkers, beton of gebakken", 	1900, 	null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(32, 0, 3, "Klinkers, beton of gebakken, overlaagd met PBA", 	1900, 	null, CharacteristicOpeningSizeType.DefinedByJointWidth, RevetmentLayoutType.Blocks, RevetmentHydraulicLayoutType.Blocks),
            new CoverLayerType(33, 0, 0, "Zand", 	null, 	null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(34, 0, 0, "Steenfundering, gebonden", 	null, 	null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks) ,
            new CoverLayerType(35, 0, 0, "Toplaag van polyurethaangebonden breuksteen (PBA)",	35.00	,null, CharacteristicOpeningSizeType.NotApplicable, RevetmentLayoutType.PBA, RevetmentHydraulicLayoutType.Columns),
            new CoverLayerType(56, 0, 0, "Kade, keermuur, kistdam", null, null, CharacteristicOpeningSizeType.Undefined, RevetmentLayoutType.Geen, RevetmentHydraulicLayoutType.Blocks)
        };


        /// <summary>
        /// Writes a header row, then one ToCsvLine row per catalog entry in list order. The using
        /// block closes the file, flushing what was written, whether the loop ends normally or
        /// throws.
        /// </summary>
        public static void WriteDefinedList(string fileName)
        {
            // The nine headers are in the same order as the nine fields that ToCsvLine emits, so a
            // change to one list needs the matching change to the other. Names contain commas but
            // no semicolons, so each name stays within one field.
            var headers = new List<string>
            {
                "Code - Primair Id", "Code - Secondair Id", "Code - Tertair Id", "Omschrijving", "Soortelijke massa (kg/m3)" ,
                "Karakteristieke openinggrootte (mm)" ,    "Karakeristieke openings type", "Bekledingstype" , "Hydraulische bekledings type"
            };
            // The StreamWriter(string) constructor creates the file or replaces an existing one,
            // and writes UTF-8.
            using (StreamWriter f = new StreamWriter(fileName))
            {
                f.WriteLine(String.Join(";", headers));
                // Only the catalog is written; the "Onbekende laag" placeholder from failed
                // lookups never appears in the export.
                foreach (CoverLayerType cl in PreDefinedValues)
                {
                    f.WriteLine(cl.ToCsvLine());
                }
            }
        }

        /// <summary>
        /// Builds one row in header order with no trailing separator. Integers and nullable doubles
        /// go through the private ToString(Object), so a null density or opening size becomes an
        /// empty field and numbers are formatted with the current culture. For example, the 35.00
        /// density is written as "35". Enum fields are written as their member names.
        /// </summary>
        public string ToCsvLine()
        {
            var stringAttributes = new List<string> {
                ToString(PrimaryID),
                ToString(SecondaryID),
                ToString(TertiaryID),
                ToString(Name),
                ToString(DensityBlock),
                ToString(CharacteristicOpeningSizeMM),
                CharacteristicOpeningSizeType.ToString(),
                RevetmentLayout.ToString(),
                RevetmentHydraulicType.ToString()
            };
            return String.Join(";", stringAttributes);
        }

        /// <summary>
        /// Boxing a null Nullable&lt;double&gt; produces a null reference, which is how missing
        /// values reach the empty-string branch. This is an overload with a parameter, separate
        /// from the inherited parameterless ToString.
        /// </summary>
        private String ToString(Object value)
        {
            return value == null ? String.Empty : value.ToString();
        }


        /// <summary>
        /// Like IsCoverLayerColumn, this re-resolves the code in the catalog, here comparing
        /// RevetmentHydraulicType. For example, 28,0,0 has hydraulic type Columns, so this returns
        /// true even though IsCoverLayerColumn returns false for it. Unknown codes resolve to the
        /// placeholder, whose type Geen makes this false.
        /// </summary>
        internal bool IsCoverLayerHydraulicTypeColumn()
        {
            return GetCoverLayerTypeByCode(PrimaryID, SecondaryID, TertiaryID).RevetmentHydraulicType == RevetmentHydraulicLayoutType.Columns;
        }

        /// <summary>
        /// The counterpart of the Columns check. For example, 26,0,1 returns true even though its
        /// layout is Columns. The two checks never both hold for one code, and both are false for
        /// 25,1,0 (BreukSteen) and for unknown codes.
        /// </summary>
        internal bool IsCoverLayerHydraulicTypeBlock()
        {
            return GetCoverLayerTypeByCode(PrimaryID, SecondaryID, TertiaryID).RevetmentHydraulicType == RevetmentHydraulicLayoutType.Blocks;
        }

        /// <summary>
        /// Builds the dotted code that Code parses and that GetCoverLayerTypeByName reads back.
        /// With a non-zero tertiary, the two lower parts are written as adjacent digits: 27,0,3
        /// gives "27.03" and 27,1,3 gives "27.13". While the lower parts are single digits, every
        /// catalog code maps to a distinct string.
        /// </summary>
        internal string FormattedCode()
        {
            if (TertiaryID != 0)
            {
                return PrimaryID + "." + SecondaryID + TertiaryID.ToString();
            }

            // The tertiary is 0 here, so only the secondary follows the dot. For example, 26,1,0
            // gives "26.1", the same string that "26.10" would parse to.
            if (SecondaryID != 0)
            {
                return PrimaryID + "." + SecondaryID;
            }

            // Both lower parts are 0, so only the primary is written. For example, 56,0,0 gives
            // "56", which Code reads as 56.
            return PrimaryID.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Same layout without the tertiary part; this is what Code2IDs parses. For example, 28,4,3
        /// gives "28.4", and 28,0,3 gives "28".
        /// </summary>
        internal string FormattedCode2Digits()
        {
            if (SecondaryID != 0)
            {
                return PrimaryID + "." + SecondaryID;
            }

            return PrimaryID.ToString(CultureInfo.InvariantCulture);
        }
    }
}
