namespace Steentoets.Specification
{
    /// <summary>
    /// Base class of the specifications that are composed of other rules.
    /// </summary>
    public abstract class CompositeSpecification<T> : SpecificationBase<T>
    {
    }
}
