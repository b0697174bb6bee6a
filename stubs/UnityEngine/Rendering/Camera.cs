// Stands in for the engine's UnityEngine.Camera (a perspective view; rendering draws nothing).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		public float fieldOfView { get; set; } = 60f;
		// Distance of the near clip plane, where rays from the screen start.
		private const float NearClipPlane = 0.3f;
		// Normalized viewport rect on the screen or target texture.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		// The first camera in the loaded objects; with none, a camera object is made for the scene.
		public static Camera main
		{
			get
			{
				Camera camera = FindObjectOfType<Camera>();
				if (camera == null)
				{
					camera = new GameObject("Main Camera").AddComponent<Camera>();
				}
				return camera;
			}
		}

		private float TargetWidth => targetTexture != null ? targetTexture.width : Screen.width;
		private float TargetHeight => targetTexture != null ? targetTexture.height : Screen.height;

		public int pixelWidth => (int)Math.Round(TargetWidth * Mathf.Clamp01(rect.width));
		public int pixelHeight => (int)Math.Round(TargetHeight * Mathf.Clamp01(rect.height));
		public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

		// The aspect always follows the pixel size here, so there is no override to drop.
		public void ResetAspect()
		{
		}

		public void Render()
		{
		}

		// A ray from the near plane through a screen pixel (origin bottom-left).
		public Ray ScreenPointToRay(Vector3 pos)
		{
			float px = rect.x * TargetWidth, py = rect.y * TargetHeight;
			float nx = pixelWidth == 0 ? 0f : (pos.x - px) / pixelWidth * 2f - 1f;
			float ny = pixelHeight == 0 ? 0f : (pos.y - py) / pixelHeight * 2f - 1f;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3(nx * tan * aspect, ny * tan, 1f);
			Quaternion rotation = transform.rotation;
			Vector3 origin = transform.position + rotation * (local * NearClipPlane);
			return new Ray(origin, rotation * local);
		}
	}
}
