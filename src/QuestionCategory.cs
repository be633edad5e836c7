/// <summary>
/// The control list file stores these values, 1 or 2.
/// </summary>
public enum QuestionCategory
{
    WorkCharacteristics = 1,
    WorkEnvironment = 2
}
