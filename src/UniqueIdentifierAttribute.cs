using UnityEngine;

/// <summary>
/// Has no members; it only marks fields that identify an asset.
/// </summary>
public class UniqueIdentifierAttribute : PropertyAttribute
{
}
