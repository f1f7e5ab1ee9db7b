/*
 * Tests the import checks that take a dike build-up and a list of under-layer types, fill in what
 * is missing, and record warnings and errors by message id. Each call writes its outcome into the
 * ImportValidationData it is given. Calls made on one such object therefore add to one message
 * list, and the last call sets the under-layer list. The helper starts every optional layer
 * parameter as invalid, so a test switches on only the layers it sets.
 */
using System.Linq;
using Steentoets.Data;
using Xunit;

namespace Steentoets.Data.Tests
{
    public class ImportValidationTests
    {
        /// <summary>
        /// A const field, because the InlineData attribute arguments below must be constants.
        /// </summary>
        private const double Invalid = InvalidValues.CInvalid;

        /// <summary>
        /// Clay thickness 0.5 and cover layer type code 26 are the only real values; every layer
        /// parameter stays invalid until a test sets it.
        /// </summary>
        private static ImportUnderLayerTypesData UnderLayers(params SubSoilType[] types)
        {
            return new ImportUnderLayerTypesData
            {
                UnderLayerTypes = types, B1_i = Invalid, D15f1_i = Invalid, D50f1_i = Invalid, Nf1_i = Invalid,
                Tg_geo1_i = Invalid, Q_geo1_i = Invalid, H_geo1_i = Invalid, Tg_geo2_i = Invalid, Q_geo2_i = Invalid,
                H_geo2_i = Invalid, O90_geo2_i = Invalid, BKlei = 0.5, Toplayertype = CoverLayerType.GetCoverLayerTypeByCode(26, 0, 0)
            };
        }

        /// <summary>
        /// Keeps the ids of one message type in the order they were added.
        /// </summary>
        private static string[] Ids(ImportValidationData data, MessageTypes type)
        {
            return data.ImportMessageData.GetMessages().Where(m => m.Type == type).Select(m => m.MessageID).ToArray();
        }

        [Fact]
        public void DikeBuildUpAndFilterAreDerivedWithMessages()
        {
            // The block revetment type is set here; the next test shows that without it nothing is
            // derived.
            var validated = new ImportValidationData { BlockRevetmentType = BlockRevetmentType.Three };
            // An Unknown build-up with a clay thickness of 0.5 is expected to become clay between
            // sand core and revetment.
            ImportValidation.ValidateConfigurationStructureType(new ImportDikeBuildTypeData
            {
                dijkopbouw = ConfigurationStructureType.Unknown, Bklei = 0.5, UnderLayerTypes = new[] { SubSoilType.BrokenGravel }
            }, validated);

            var underLayers = UnderLayers(SubSoilType.Clay);
            underLayers.B1_i = 0.2;
            // This call reuses validated, so its messages follow those of the first call. The
            // under-layer list ends as broken gravel then clay, although only clay was passed,
            // with B1_i set to 0.2.
            ImportValidation.ValidateSubSoilTypes(underLayers, validated);

            Assert.Equal(ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT, validated.DikebuildType);
            Assert.Equal(new[] { SubSoilType.BrokenGravel, SubSoilType.Clay }, validated.UnderlayerTypes);
            Assert.Equal(new[] { "WarningMetKleilaagID", "WarningFilterIngevoegdID" }, Ids(validated, MessageTypes.Warning));
        }

        [Fact]
        public void UnknownBlockTypeIsLeftAlone()
        {
            // Default block revetment type: with much the same input as the previous test, the
            // build-up stays Unknown, the list stays as given and no message is added.
            var validated = new ImportValidationData();
            ImportValidation.ValidateConfigurationStructureType(new ImportDikeBuildTypeData
            {
                dijkopbouw = ConfigurationStructureType.Unknown, Bklei = 0.5, UnderLayerTypes = new[] { SubSoilType.Clay }
            }, validated);
            var underLayers = UnderLayers(SubSoilType.Clay);
            underLayers.B1_i = 0.2;
            ImportValidation.ValidateSubSoilTypes(underLayers, validated);

            Assert.Equal(ConfigurationStructureType.Unknown, validated.DikebuildType);
            Assert.Equal(new[] { SubSoilType.Clay }, validated.UnderlayerTypes);
            Assert.Empty(validated.ImportMessageData.GetMessages());
        }

        /// <summary>
        /// Each row gives the build-up, the clay thickness, a single under-layer, the expected
        /// build-up and the one expected error id, or null for none. Clay with no thickness leaves
        /// the build-up Unknown with an error, and broken gravel alone gives pure sand. OTHERSAND
        /// with clay is kept but flagged. OTHERSAND with sand asphalt is changed to clay between
        /// sand core and revetment and flagged.
        /// </summary>
        [Theory]
        [InlineData(ConfigurationStructureType.Unknown, Invalid, SubSoilType.Clay, ConfigurationStructureType.Unknown, "ErrorDijkopbouwKleilaagdikteOntbreektID")]
        [InlineData(ConfigurationStructureType.Unknown, Invalid, SubSoilType.BrokenGravel, ConfigurationStructureType.PURE_SAND, null)]
        [InlineData(ConfigurationStructureType.OTHERSAND, Invalid, SubSoilType.Clay, ConfigurationStructureType.OTHERSAND, "ErrorKleiStrijdigDijkopbouwID")]
        [InlineData(ConfigurationStructureType.OTHERSAND, Invalid, SubSoilType.SandAsphalt, ConfigurationStructureType.CLAY_BETWEEN_SAND_CORE_AND_REVETMENT, "ErrorStrijdigInvoerKleiID")]
        public void DikeBuildUpRules(ConfigurationStructureType given, double bklei, SubSoilType layer, ConfigurationStructureType expected, string error)
        {
            var validated = new ImportValidationData { BlockRevetmentType = BlockRevetmentType.Three };
            ImportValidation.ValidateConfigurationStructureType(new ImportDikeBuildTypeData
            {
                dijkopbouw = given, Bklei = bklei, UnderLayerTypes = new[] { layer }, D50klei = Invalid, D90klei = Invalid
            }, validated);

            Assert.Equal(expected, validated.DikebuildType);
            // Null means no error at all; otherwise exactly that one error.
            Assert.Equal(error == null ? new string[0] : new[] { error }, Ids(validated, MessageTypes.Error));
        }

        [Fact]
        public void GeotextilesAndClayAreInserted()
        {
            var validated = new ImportValidationData { BlockRevetmentType = BlockRevetmentType.Three };
            var underLayers = UnderLayers(SubSoilType.BrokenGravel);
            // Setting a first-geotextile value and a second-geotextile O90 puts a geotextile
            // before and after the broken gravel, and the pure-clay build-up adds clay at the end;
            // the warnings come in that same order.
            underLayers.Tg_geo1_i = 0.005;
            underLayers.O90_geo2_i = 0.0002;
            underLayers.DikebuildType = ConfigurationStructureType.PURE_CLAY;
            ImportValidation.ValidateSubSoilTypes(underLayers, validated);

            Assert.Equal(new[] { SubSoilType.Geotextiel, SubSoilType.BrokenGravel, SubSoilType.Geotextiel, SubSoilType.Clay }, validated.UnderlayerTypes);
            Assert.Equal(new[] { "WarningGeotextiel1IngevoegdID", "WarningGeotextiel2IngevoegdID", "WarningMetKleilaagID" },
                Ids(validated, MessageTypes.Warning));
        }

        [Fact]
        public void SandAsphaltPbaAndEmptyListRules()
        {
            // Block type Eleven, sand asphalt and cover layer code 35, with clay thickness, PBA
            // thickness and D15 of PBA all invalid, give two warnings and two errors.
            var validated = new ImportValidationData { BlockRevetmentType = BlockRevetmentType.Eleven };
            var underLayers = UnderLayers(SubSoilType.SandAsphalt);
            underLayers.BKlei = Invalid;
            underLayers.D_PBA_ti = Invalid;
            underLayers.D15_PBA = Invalid;
            underLayers.Toplayertype = CoverLayerType.GetCoverLayerTypeByCode(35, 0, 0);
            ImportValidation.ValidateSubSoilTypes(underLayers, validated);

            Assert.Equal(new[] { "WarningZandAsfaltOuderDan30JaarID", "WarningLaagDikteZandAsfaltBijKleiInvullenID" }, Ids(validated, MessageTypes.Warning));
            Assert.Equal(new[] { "LayerTicknessPBAMissingId", "D15PBAMissingId" }, Ids(validated, MessageTypes.Error));

            // An empty list is replaced by a single Unknown entry; validated is reused, so its
            // earlier list is overwritten.
            ImportValidation.ValidateSubSoilTypes(UnderLayers(), validated);
            Assert.Equal(new[] { SubSoilType.Unknown }, validated.UnderlayerTypes);
        }
    }
}
