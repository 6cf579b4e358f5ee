using UnityEngine;

/// <summary>
/// Defines the <see cref="DrawRaycastLine" />.
/// </summary>
public class DrawRaycastLine : MonoBehaviour
{
    /// <summary>
    /// The Start.
    /// </summary>
    private void Start()
    {
    }
}
