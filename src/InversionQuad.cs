using UnityEngine;

/// <summary>
/// The quad whose material shows the colours behind it inverted (the finale's light reveal); its
/// renderer does the work.
/// </summary>
public class InversionQuad : MonoBehaviour
{
}
