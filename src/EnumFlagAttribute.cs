/*
 * A property attribute with no members, used to tag enum flag fields such as Question's disability
 * mask.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
}
