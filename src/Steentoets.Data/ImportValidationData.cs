/*
 * Carries the results of ImportValidation: the chosen dike build type, the completed under-layer
 * list and the messages. The constructor creates the message store.
 */
using System.Collections.Generic;

namespace Steentoets.Data
{
    public class ImportValidationData
    {
        public ImportValidationData()
        {
            ImportMessageData = new ImportMessageData();
        }

        public ImportMessageData ImportMessageData { get; set; }

        public ConfigurationStructureType DikebuildType { get; set; }

        public List<SubSoilType> UnderlayerTypes { get; set; }

        public BlockRevetmentType BlockRevetmentType { get; set; }
    }
}
