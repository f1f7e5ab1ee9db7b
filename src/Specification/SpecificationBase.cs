namespace Steentoets.Specification
{
    /// <summary>
    /// Base class of a specification: a rule that a candidate does or does not satisfy.
    /// </summary>
    public abstract class SpecificationBase<T>
    {
        public abstract bool IsSatisfiedBy(T candidate);
    }
}
