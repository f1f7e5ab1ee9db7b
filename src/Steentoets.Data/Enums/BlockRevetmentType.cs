/*
 * Unknown is zero, so each member from One to Eleven has its own number as value.
 */
namespace Steentoets.Data
{
    public enum BlockRevetmentType
    {
        Unknown,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Eleven
    }
}
