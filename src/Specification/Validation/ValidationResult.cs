using System;

namespace Steentoets.Specification.Validation
{
    /// <summary>
    /// A finding of a validation about its subject.
    /// </summary>
    [Serializable]
    public class ValidationResult
    {
        public ValidationResultType MessageType { get; set; }

        public object Subject { get; set; }

        public object Tag { get; set; }

        public string Text { get; set; }
    }
}
