namespace Steentoets.Data
{
    /// <summary>
    /// Marks an object whose values can be reported as parameters.
    /// </summary>
    public interface IParamContextData
    {
    }
}
