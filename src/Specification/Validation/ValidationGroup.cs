namespace Steentoets.Specification.Validation
{
    /// <summary>
    /// Selects the validation attributes with this group name.
    /// </summary>
    public class ValidationGroup
    {
        public ValidationGroup(string groupName)
        {
            Name = groupName;
        }

        public string Name { get; }
    }
}
