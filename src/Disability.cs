/// <summary>
/// The bits that ControlListManager writes for the chosen disabilities.
/// </summary>
[System.Flags]
public enum Disability
{
    Physical = 2,
    Sight = 4,
    Auditory = 8,
    Intellectual = 16
}
