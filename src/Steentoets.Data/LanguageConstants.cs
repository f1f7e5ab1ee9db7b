/*
 * String keys for the texts of segment messages. Each constant's value equals its own name, and
 * the prefixes Default, Error, Info and Warning group them. Looked up through
 * ResourceManager.GetResourceString, a provider text wins, then the Texts resources, and an id
 * with no text comes back unchanged, so the key itself is what shows. A key must match the
 * resource name exactly, including its ID or Id ending.
 */
namespace Steentoets.Data
{
    /// <summary>
    /// Resource ids of the texts of the segment messages.
    /// </summary>
    public static class LanguageConstants
    {
        /// <summary>
        /// The values are compile-time constants, so callers in other assemblies embed them when
        /// they are built.
        /// </summary>
        public const string D15PBAMissingId = "D15PBAMissingId";
        /// <summary>
        /// Default group: ids whose names end in ValueIsSet or ValueSet.
        /// </summary>
        public const string DefaultAanlegJaarValueIsSetID = "DefaultAanlegJaarValueIsSetID";
        public const string DefaultCrossSectionTypeValueSetID = "DefaultCrossSectionTypeValueSetID";
        public const string DefaultDijkOpbouwValueIsSetID = "DefaultDijkOpbouwValueIsSetID";
        public const string DefaultSchadeJaarValueIsSetID = "DefaultSchadeJaarValueIsSetID";
        public const string DefaultToelichtingValueIsSetID = "DefaultToelichtingValueIsSetID";
        public const string DefaultTypeBeheerderOordeelValueIsSetID = "DefaultTypeBeheerderOordeelValueIsSetID";
        public const string DefaultTypeBovensteOvergangConstructieValueIsSetID = "DefaultTypeBovensteOvergangConstructieValueIsSetID";
        public const string DefaultVerschilBeheerdersOordeelValueIsSetID = "DefaultVerschilBeheerdersOordeelValueIsSetID";
        public const string DefaultVlakNummerValueIsSetID = "DefaultVlakNummerValueIsSetID";
        /// <summary>
        /// Error group of ids.
        /// </summary>
        public const string ErrorClayThicknessCheckID = "ErrorClayThicknessCheckID";
        public const string ErrorDijkopbouwKleilaagdikteOntbreektID = "ErrorDijkopbouwKleilaagdikteOntbreektID";
        public const string ErrorKleiStrijdigDijkopbouwID = "ErrorKleiStrijdigDijkopbouwID";
        public const string ErrorNoD15DefinedID = "ErrorNoD15DefinedID";
        public const string ErrorNoFilterThicknessDefinedID = "ErrorNoFilterThicknessDefinedID";
        public const string ErrorNoFirstFilterLayerAvailableID = "ErrorNoFirstFilterLayerAvailableID";
        public const string ErrorSpleetbreedteInvullenOfGeenBerekeningID = "ErrorSpleetbreedteInvullenOfGeenBerekeningID";
        public const string ErrorStrijdigInvoerKleiID = "ErrorStrijdigInvoerKleiID";
        /// <summary>
        /// Info group of ids.
        /// </summary>
        public const string InfoClayQualitySetToGoodId = "InfoClayQualitySetToGoodId";
        public const string InfoClayQualitySetToSId = "InfoClayQualitySetToSId";
        public const string InfoNaastElkaarGelegenBermenSamenGesteldTotEenID = "InfoNaastElkaarGelegenBermenSamenGesteldTotEenID";
        public const string LayerTicknessPBAMissingId = "LayerTicknessPBAMissingId";
        /// <summary>
        /// Warning group of ids.
        /// </summary>
        public const string WarningBadClayDoesNotCountIfSandAsphaltPresentId = "WarningBadClayDoesNotCountIfSandAsphaltPresentId";
        public const string WarningBreuksteenAlleenOverlagingOfTeenbestortingID = "WarningBreuksteenAlleenOverlagingOfTeenbestortingID";
        public const string WarningKiesTypeZetsteenID = "WarningKiesTypeZetsteenID";
        public const string WarningMetKleilaagID = "WarningMetKleilaagID";
        public const string WarningNoClayAndSandLayerSelectedID = "WarningNoClayAndSandLayerSelectedID";
        public const string WarningTopLayerTypeNotKnownID = "WarningTopLayerTypeNotKnownID";
        /// <summary>
        /// The name is kept as it stands and matches its value exactly.
        /// </summary>
        public const string WarningWaveAngleLargerThan89Id = "WarningWaveAngleLargerThan89Id";
    }
}
