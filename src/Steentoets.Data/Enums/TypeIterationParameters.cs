namespace Steentoets.Data
{
    /// <summary>
    /// The parameter that a calculation iterates over.
    /// </summary>
    public enum TypeIterationParameters
    {
    }
}
