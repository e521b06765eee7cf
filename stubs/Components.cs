// Stand-in for Unity's built-in components and UI (UnityEngine, UnityEngine.UI): box-cast physics,
// camera, particles, sound, rigidbody, materials, fog, canvas groups, text, images and buttons.
// Nothing is drawn or heard; each keeps the state the game's scripts set and read.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    /// <summary>
    /// Layers by name; Obstacle and Bonus have their own bits.
    /// </summary>
    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle", "Bonus" };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
                mask |= 1 << Array.IndexOf(layers, layerName);
            return mask;
        }
    }

    /// <summary>
    /// A box the size of size, centred on its object's position; orientation is ignored.
    /// </summary>
    public class BoxCollider : Component
    {
        public Vector3 size;
    }

    public static class Physics
    {
        /// <summary>
        /// Sweeps the box along direction for maxDistance and fills hits with the colliders of
        /// active objects on the masked layers that it touches; each hit's point is the point of
        /// the collider nearest the centre. Returns the number of hits.
        /// </summary>
        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation, float maxDistance, int layerMask)
        {
            Vector3 end = center + direction * maxDistance;
            Vector3 min = new Vector3(Math.Min(center.x, end.x) - halfExtents.x, Math.Min(center.y, end.y) - halfExtents.y, Math.Min(center.z, end.z) - halfExtents.z);
            Vector3 max = new Vector3(Math.Max(center.x, end.x) + halfExtents.x, Math.Max(center.y, end.y) + halfExtents.y, Math.Max(center.z, end.z) + halfExtents.z);
            int count = 0;
            foreach (GameObject gameObject in GameObject.all)
            {
                BoxCollider box = gameObject.GetComponent<BoxCollider>();
                if (count == results.Length || box == null || (layerMask & (1 << gameObject.layer)) == 0 || !gameObject.activeInHierarchy)
                    continue;
                Vector3 c = gameObject.transform.position;
                Vector3 h = box.size * 0.5f;
                if (c.x + h.x < min.x || c.x - h.x > max.x || c.y + h.y < min.y || c.y - h.y > max.y || c.z + h.z < min.z || c.z - h.z > max.z)
                    continue;
                results[count].point = new Vector3(Mathf.Clamp(center.x, c.x - h.x, c.x + h.x), Mathf.Clamp(center.y, c.y - h.y, c.y + h.y), Mathf.Clamp(center.z, c.z - h.z, c.z + h.z));
                results[count].transform = gameObject.transform;
                count++;
            }
            return count;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The camera of the active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
                return camera == null ? null : camera.GetComponent<Camera>();
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Clear()
        {
        }
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Material : Object
    {
        public Color color;

        /// <summary>
        /// "_Color" is the main colour, the same as color.
        /// </summary>
        public void SetColor(string propertyName, Color value)
        {
            if (propertyName == "_Color")
                color = value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public enum FogMode
    {
        Linear = 1,
        Exponential,
        ExponentialSquared
    }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode;
        public static Color fogColor;
        public static float fogStartDistance;
        public static float fogEndDistance;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Image : Component
    {
        public Color color = new Color(1f, 1f, 1f);
        public bool enabled = true;
        public float fillAmount = 1f;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}
