// Stand-in for Unity's Camera (an orthographic top-down view) and Physics (raycasts against the
// colliders' axis-aligned volumes; trigger overlaps sending OnTriggerEnter/OnTriggerExit).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 10f;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main {
            get {
                GameObject go = GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault(g => g.GetComponent<Camera>() != null && g.GetComponent<Camera>().enabled);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p) {
            // Ignores the camera's rotation and always maps as a straight-down orthographic view,
            // with p.z taken as depth below the camera; Unity uses the camera's own projection and
            // rotation.
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y - p.z, c.z + (p.y - Screen.height / 2f) * UnitsPerPixel);
        }
        public Vector3 WorldToScreenPoint(Vector3 w) {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / UnitsPerPixel + Screen.width / 2f, (w.z - c.z) / UnitsPerPixel + Screen.height / 2f, c.y - w.y);
        }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.down); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static Collider[] Active() {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(new Ray(origin, direction), out hit, maxDistance, DefaultRaycastLayers); }
        /// <summary>The nearest collider on the masked layers that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
            hit = new RaycastHit();
            bool found = false;
            foreach (Collider c in Active()) {
                RaycastHit h;
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out h, maxDistance)) continue;
                if (!found || h.distance < hit.distance) { hit = h; found = true; }
            }
            return found;
        }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit) { return Linecast(start, end, out hit, DefaultRaycastLayers); }
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit, int layerMask) {
            return Raycast(new Ray(start, end - start), out hit, Vector3.Distance(start, end), layerMask);
        }

        internal static void Reset() { touching.Clear(); }

        /// <summary>
        /// Each frame: overlaps where one side is a trigger, and one side has a Rigidbody, send
        /// OnTriggerEnter once, and OnTriggerExit on leaving, to both objects.
        /// </summary>
        internal static void Step() {
            Collider[] all = Active();
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Length; i++) {
                if (!all[i].isTrigger) continue;
                Bounds b = all[i].bounds;
                for (int j = 0; j < all.Length; j++) {
                    if (i == j || all[j].gameObject == all[i].gameObject || (all[j].isTrigger && j < i)) continue;
                    if (all[i].attachedRigidbody == null && all[j].attachedRigidbody == null) continue;
                    // Overlap is tested on the bounds boxes, so rotated boxes or spheres start
                    // touching sooner than Unity's exact shapes would.
                    if (b.Intersects(all[j].bounds)) now.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
                }
            }
            // Only OnTriggerEnter and OnTriggerExit are sent; Unity also sends OnTriggerStay on
            // each physics step while the pair overlaps, which never arrives here.
            foreach (KeyValuePair<Collider, Collider> p in now.Where(p => !touching.Contains(p)).ToArray()) Send(p, "OnTriggerEnter");
            foreach (KeyValuePair<Collider, Collider> p in touching.Where(p => !now.Contains(p)).ToArray()) Send(p, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }
        static void Send(KeyValuePair<Collider, Collider> p, string message) {
            if (p.Key && p.Value) p.Key.gameObject.SendMessage(message, p.Value, SendMessageOptions.DontRequireReceiver);
            if (p.Key && p.Value) p.Value.gameObject.SendMessage(message, p.Key, SendMessageOptions.DontRequireReceiver);
        }
    }
}
