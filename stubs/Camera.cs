// Stand-in for Unity's Camera (UnityEngine): Camera.main lookup and screen/world conversion for an unrotated orthographic camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        // World units per screen pixel: the view is 2 * orthographicSize units tall.
        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        /// <summary>
        /// Screen pixels (origin bottom left) to world; the screen centre is the camera position
        /// and z is the distance in front of the camera. Rotation is ignored.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(
                eye.x + (position.x - Screen.width * 0.5f) * k,
                eye.y + (position.y - Screen.height * 0.5f) * k,
                eye.z + position.z);
        }

        /// <summary>The inverse of ScreenToWorldPoint: z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(
                (position.x - eye.x) / k + Screen.width * 0.5f,
                (position.y - eye.y) / k + Screen.height * 0.5f,
                position.z - eye.z);
        }
    }
}
