public enum QuestionAnswer
{
    Invalid,
    Yes,
    No,
    Skip
}
