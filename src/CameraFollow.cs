using UnityEngine;

/// <summary>
/// Keeps the camera behind the current ship as it flies; with inventory set it comes closer to
/// frame the plane for the shop. While the ship is hidden after a crash the camera stays put.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public bool inventory;
    public Vector3 flightOffset = new Vector3(0f, 1f, -6f);
    public Vector3 inventoryOffset = new Vector3(0f, 0.5f, -3f);

    void Update()
    {
        GameObject ship = GameObject.FindGameObjectWithTag("ship");
        if (ship == null)
            return;

        transform.position = ship.transform.position + (inventory ? inventoryOffset : flightOffset);
    }
}
