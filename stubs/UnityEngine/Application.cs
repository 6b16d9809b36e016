// A stand-in for the Unity engine: levels, the frame, prefab loading and raycasts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        private static string pendingLevel;

        /// <summary>
        /// The host registers what builds a level, as a scene file would.
        /// </summary>
        public static void AddLevel(string name, Action build)
        {
            levels[name] = build;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = name;
        }

        /// <summary>
        /// One frame: Start for scripts that have not started, then Update, then OnGUI, then a
        /// pending level load.
        /// </summary>
        public static void RunFrame()
        {
            List<MonoBehaviour> scripts = GameObject.Scene.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour script in scripts)
            {
                if (!script.started)
                {
                    script.started = true;
                    script.Call("Start");
                }
            }
            foreach (MonoBehaviour script in scripts)
            {
                script.Call("Update");
            }
            GUI.Drawn.Clear();
            foreach (MonoBehaviour script in scripts)
            {
                script.Call("OnGUI");
            }
            Input.Clear();

            if (pendingLevel != null)
            {
                Action build = levels[pendingLevel];
                pendingLevel = null;
                GameObject.Scene.Clear();
                build();
            }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.mat or Resources/path.prefab beside the program. A prefab has a
        /// section per component, headed by its type name, with one "field: value" line per field.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".mat")) return new Material();
            if (!File.Exists(file + ".prefab")) return null;

            GameObject prefab = null;
            object target = null;
            foreach (string line in File.ReadAllLines(file + ".prefab").Select(l => l.Trim()).Where(l => l.Length > 0))
            {
                int colon = line.IndexOf(':');
                if (colon < 0)
                {
                    target = line == "GameObject" ? prefab = new GameObject(null, false) :
                        prefab.Attach((Component)Activator.CreateInstance(FindType(line)));
                    continue;
                }
                var field = target.GetType().GetField(line.Substring(0, colon).Trim());
                field.SetValue(target, Parse(field.FieldType, line.Substring(colon + 1).Trim()));
            }
            return prefab;
        }

        private static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name) ?? a.GetType("UnityEngine." + name))
                .First(t => t != null);
        }

        private static object Parse(Type type, string text)
        {
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(Vector3))
            {
                float[] v = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return new Vector3(v[0], v[1], v[2]);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest scene collider on a layer in the mask that the ray meets within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            float nearest = maxDistance;
            foreach (GameObject o in GameObject.Scene)
            {
                Collider collider = o.collider;
                if (collider == null || (layerMask & (1 << o.layer)) == 0) continue;
                float? distance = collider.bounds.Entry(ray);
                if (distance <= nearest)
                {
                    nearest = distance.Value;
                    hit.point = ray.GetPoint(nearest);
                    hit.collider = collider;
                }
            }
            return hit.collider != null;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        internal Vector3 GetPoint(float distance)
        {
            return new Vector3(origin.x + direction.x*distance, origin.y + direction.y*distance, origin.z + direction.z*distance);
        }
    }

    /// <summary>
    /// A top-down orthographic camera: it looks down -y, screen right is +x and screen up is +z.
    /// </summary>
    public class Camera : Component
    {
        /// <summary>
        /// Half the visible height in world units.
        /// </summary>
        public float orthographicSize;

        public static Camera main
        {
            get { return GameObject.Scene.SelectMany(o => o.components).OfType<Camera>().FirstOrDefault(); }
        }

        public Ray ScreenPointToRay(Vector3 pixel)
        {
            Vector3 eye = gameObject.transform.position;
            float x = (pixel.x - Screen.width/2f)*2*orthographicSize/Screen.height;
            float z = (pixel.y - Screen.height/2f)*2*orthographicSize/Screen.height;
            return new Ray(new Vector3(eye.x + x, eye.y, eye.z + z), new Vector3(0, -1, 0));
        }
    }
}
