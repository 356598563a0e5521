using UnityEngine;

/// <summary>
/// Marks a string field that holds an achievement id.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class achievment : PropertyAttribute {
}
