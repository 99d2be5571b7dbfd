// Stand-in for the Unity engine's built-in components: the orthographic camera, 2D sprites and
// box colliders with their point raycast, the canvas group, and scene loading.
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera on a 1080x1920 screen.</summary>
    public class Camera : Behaviour
    {
        const float ScreenWidth = 1080, ScreenHeight = 1920;

        internal float orthographicSize = 5;

        public static Camera main => EngineHost.mainCamera;

        float HalfWidth => orthographicSize * ScreenWidth / ScreenHeight;

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * 2 * HalfWidth, c.y + (position.y - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / (2 * HalfWidth) + 0.5f) * ScreenWidth, ((position.y - c.y) / (2 * orthographicSize) + 0.5f) * ScreenHeight, position.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(ViewportToWorldPoint(new Vector3(position.x / ScreenWidth, position.y / ScreenHeight, 0)), new Vector3(0, 0, 1));
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        internal Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        internal bool Contains(Vector2 point)
        {
            Vector3 p = transform.position, s = transform.localScale;
            float cx = p.x + offset.x * s.x, cy = p.y + offset.y * s.y;
            float hx = System.Math.Abs(size.x * s.x) / 2, hy = System.Math.Abs(size.y * s.y) / 2;
            return hx > 0 && hy > 0 && point.x >= cx - hx && point.x <= cx + hx && point.y >= cy - hy && point.y <= cy + hy;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        /// <summary>With the zero 2D direction the scripts pass, this tests the origin point against every active box.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var hit = EngineHost.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider2D>()
                .FirstOrDefault(c => c.enabled && c.Contains(origin));
            return new RaycastHit2D { collider = hit };
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.LoadScene(sceneName);
    }
}
