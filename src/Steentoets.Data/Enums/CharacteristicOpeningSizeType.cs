/*
 * How the size is given; Undefined is the zero default.
 */
namespace Steentoets.Data
{
    public enum CharacteristicOpeningSizeType
    {
        Undefined,
        DefinedValue,
        DefinedByJointWidth,
        NotApplicable
    }
}
