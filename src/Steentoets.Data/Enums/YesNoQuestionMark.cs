/*
 * Yes, no or question mark; None is the zero default.
 */
namespace Steentoets.Data
{
    public enum YesNoQuestionMark
    {
        None,
        Yes,
        No,
        QuestionMark
    }
}
