using UnityEngine;

/// <summary>
/// Enabling bit-mask support on enumerations.
/// </summary>

public class EnumFlags : PropertyAttribute
{
}
