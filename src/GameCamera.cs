/*
 * Wraps two scene camera objects, a main one and a UI one, and exposes them through static
 * properties so any script can turn viewport points into world positions. Awake builds a
 * GameCameraInfo for each serialized GameObject, caching its Transform, Camera and tk2dCamera
 * components; the statics stay null until then. Each of the nine point properties calls
 * ViewportToWorldPoint with a fixed viewport coordinate, where (0,0) is the lower left and (1,1)
 * the upper right. The results therefore follow the camera's current position and size each time
 * they are read.
 */
using UnityEngine;

public class GameCamera : Singleton<GameCamera>
{
    [System.Serializable]
    public class GameCameraInfo
    {
        /// <summary>
        /// Looks the components up once; if the GameObject has no Camera, camera is left without a
        /// usable component and every point property fails when read.
        /// </summary>
        public GameCameraInfo (GameObject gameObject)
        {
            transform = gameObject.transform;
            camera = gameObject.GetComponent<Camera>();
            camera2d = gameObject.GetComponent<tk2dCamera>();
        }

        [SerializeField]
        public Transform transform { get; private set; }

        [SerializeField]
        public Camera camera { get; private set; }

        [SerializeField]
        public tk2dCamera camera2d { get; private set; }

        public Vector3 upperLeft
        {
            get
            {
                // The z of 0 is the distance in front of the camera, so with a perspective camera
                // every point would collapse onto the camera position; only an orthographic view
                // spreads them across the visible area.
                var size = camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.0f));
                return size;
            }
        }

        public Vector3 upperRight
        {
            get
            {
                var size = camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
                return size;
            }
        }

        public Vector3 upperCenter
        {
            get
            {
                var size = camera.ViewportToWorldPoint(new Vector3(0.5f, 1.0f, 0.0f));
                return size;
            }
        }

        public Vector3 lowerLeft
        {
            get
            {
                var size = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
                return size;
            }
        }

        public Vector3 lowerRight
        {
            get
            {
                var size = camera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f));
                return size;
            }
        }

        public Vector3 lowerCenter
        {
            get
            {
                var size = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.0f, 0.0f));
                return size;
            }
        }

        public Vector3 middleLeft
        {
            get
            {
                var size = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.5f, 0.0f));
                return size;
            }
        }

        public Vector3 middleRight
        {
            get
            {
                var size = camera.ViewportToWorldPoint(new Vector3(1f, 0.5f, 0.0f));
                return size;
            }
        }

        public Vector3 middleCenter
        {
            get
            {
                // The viewport center at zero distance, which for an orthographic camera is the
                // camera's own position.
                var size = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0.0f));
                return size;
            }
        }
    }

    [SerializeField]
    GameObject _main;

    [SerializeField]
    GameObject _ui;

    /// <summary>
    /// Static, so callers need no reference to the component; it stays null until Awake runs.
    /// </summary>
    public static GameCameraInfo main { get; private set; }

    public static GameCameraInfo ui { get; private set; }

    void Awake()
    {
        // Set in Awake so both exist before other scripts' Start or Update read them; a second
        // GameCamera instance would overwrite both statics with its own objects.
        main = new GameCameraInfo(_main);
        ui = new GameCameraInfo(_ui);
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
