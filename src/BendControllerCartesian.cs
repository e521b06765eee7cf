using UnityEngine;

/// <summary>
/// Holds the curvature of the bent track. The bend itself is drawn by the tunnel's shader;
/// GameControllerScript reads the curvature to line the end ring up with it.
/// </summary>
public class BendControllerCartesian : MonoBehaviour
{
    public static float m_curvatureScale = 3f;
}
