using UnityEngine;

/// <summary>
/// Turns 45 degrees per second about local up, at any frame rate.
/// </summary>
public class DiamondAnim : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up, 45 * Time.deltaTime);
    }
}
