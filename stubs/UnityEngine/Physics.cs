// Stand-in for the Unity engine: camera, touch and key input, box colliders, raycasts and triggers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A perspective projection from the camera's own transform onto the 1920 x 1080 screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera of the scene.</summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }

        float halfHeight(float depth) { return depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

        /// <summary>Pixel position, with z the depth along the camera's forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = halfHeight(v.z), w = h * Screen.width / Screen.height;
            return new Vector3((v.x / w + 1) * Screen.width / 2, (v.y / h + 1) * Screen.height / 2, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = halfHeight(position.z), w = h * Screen.width / Screen.height;
            Vector3 v = new Vector3((position.x * 2 / Screen.width - 1) * w, (position.y * 2 / Screen.height - 1) * h, position.z);
            return transform.position + transform.rotation * v;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    /// <summary>One finger at most; the host puts it down, moves and lifts it through Engine.</summary>
    public static class Input
    {
        internal static Touch? touch;
        internal static KeyCode? key;

        public static int touchCount { get { return touch.HasValue ? 1 : 0; } }
        /// <summary>
        /// The index is ignored and the single stored touch is returned; with no finger down,
        /// reading the empty Nullable throws InvalidOperationException.
        /// </summary>
        public static Touch GetTouch(int index) { return touch.Value; }
        public static bool GetKeyDown(KeyCode key) { return Input.key == key; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>The axis-aligned box around the eight corners after the object's rotation and scale.</summary>
        internal void Box(out float[] min, out float[] max)
        {
            min = new[] { float.MaxValue, float.MaxValue, float.MaxValue };
            max = new[] { float.MinValue, float.MinValue, float.MinValue };
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = transform.TransformPoint(center + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
                float[] c = { corner.x, corner.y, corner.z };
                for (int a = 0; a < 3; a++)
                {
                    min[a] = Math.Min(min[a], c[a]);
                    max[a] = Math.Max(max[a], c[a]);
                }
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
                if (Array.IndexOf(builtIn, name) >= 0) mask |= 1 << Array.IndexOf(builtIn, name);
            return mask;
        }
    }

    public static class Physics
    {
        static HashSet<Tuple<BoxCollider, BoxCollider>> touching = new HashSet<Tuple<BoxCollider, BoxCollider>>();

        /// <summary>The nearest hit on an active, non-trigger collider whose layer is in the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            bool found = false;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            // Only box colliders are tested, each as the axis-aligned box around its rotated
            // corners, so a rotated box can be hit where Unity's exact box would be missed.
            foreach (BoxCollider box in Engine.Live<BoxCollider>())
            {
                // Triggers are always skipped here, whereas Unity hits them by default.
                if (box.isTrigger || (layerMask & 1 << box.gameObject.layer) == 0) continue;
                float[] min, max;
                box.Box(out min, out max);
                float enter = float.MinValue, exit = float.MaxValue;
                for (int a = 0; a < 3; a++)
                {
                    if (Math.Abs(d[a]) < 1e-9f)
                    {
                        if (o[a] < min[a] || o[a] > max[a]) exit = float.MinValue;
                        continue;
                    }
                    float t1 = (min[a] - o[a]) / d[a], t2 = (max[a] - o[a]) / d[a];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    found = true;
                    hitInfo.point = origin + direction * enter;
                }
            }
            return found;
        }

        /// <summary>OnTriggerEnter, OnTriggerStay and OnTriggerExit for the pairs of boxes, one a trigger, that overlap.</summary>
        internal static void SendTriggers()
        {
            List<BoxCollider> boxes = new List<BoxCollider>(Engine.Live<BoxCollider>());
            HashSet<Tuple<BoxCollider, BoxCollider>> now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Trigger messages need no Rigidbody here, unlike Unity, which sends them only
                    // when at least one of the pair has one.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    Tuple<BoxCollider, BoxCollider> pair = Tuple.Create(a, b);
                    now.Add(pair);
                    Send(touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
                }
            foreach (Tuple<BoxCollider, BoxCollider> pair in touching)
                if (!now.Contains(pair)) Send("OnTriggerExit", pair.Item1, pair.Item2);
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            float[] aMin, aMax, bMin, bMax;
            a.Box(out aMin, out aMax);
            b.Box(out bMin, out bMax);
            for (int i = 0; i < 3; i++)
                if (aMin[i] >= bMax[i] || bMin[i] >= aMax[i]) return false;
            return true;
        }

        static void Send(string message, Collider a, Collider b)
        {
            Send(message, a.gameObject, b);
            Send(message, b.gameObject, a);
        }

        static void Send(string message, GameObject to, Collider other)
        {
            foreach (Component c in to.components.ToArray())
                if (c is MonoBehaviour && ((MonoBehaviour)c).enabledNow) Engine.Call((MonoBehaviour)c, message, other);
        }
    }
}
