namespace Steentoets.Infrastructure
{
    /// <summary>
    /// An object that logs on behalf of another object, its log subject.
    /// </summary>
    public interface ILogSubject
    {
        object LogSubject { get; set; }
    }
}
