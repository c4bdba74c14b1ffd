// Stand-in for Unity's renderer and physics: cameras map screen points straight to world points,
// a sprite is a blank placeholder named after what was asked for, and a raycast hits the world
// object that the host's tap names, or nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = position };
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// The world object under the current tap, set by the host for the length of the tap.
        /// </summary>
        internal static Transform s_TapTarget;

        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            if (s_TapTarget == null || !s_TapTarget.gameObject.activeInHierarchy)
            {
                return false;
            }
            hit.transform = s_TapTarget;
            return true;
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every placeholder has the same native size.
        /// </summary>
        public const float Size = 100f;

        internal Sprite(string spriteName)
        {
            name = spriteName;
        }
    }
}
