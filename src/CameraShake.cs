using UnityEngine;

/// <summary>
/// Shakes the camera for a moment after a crash, each jolt smaller than the last, then puts it
/// back where it was.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float duration = 0.5f;
    public float amount = 0.2f;

    float shakeLeft;
    Vector3 restPosition;

    public void StartShake()
    {
        shakeLeft = duration;
        restPosition = transform.position;
    }

    void Update()
    {
        if (shakeLeft <= 0f)
            return;

        shakeLeft -= Time.deltaTime;
        if (shakeLeft > 0f)
        {
            Vector3 jolt = new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), 0f);
            transform.position = restPosition + jolt * (amount * shakeLeft / duration);
        }
        else
        {
            transform.position = restPosition;
        }
    }
}
