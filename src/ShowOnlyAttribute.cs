using UnityEngine;

/// <summary>
/// Marks a field that the inspector shows but does not let anyone edit; the drawer that honours it
/// belongs to the Unity editor.
/// </summary>
public class ShowOnlyAttribute : PropertyAttribute
{
}
