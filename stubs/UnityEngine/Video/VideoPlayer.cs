// Stands in for the engine's UnityEngine.Video.VideoPlayer: no frames are decoded, but preparing, the clock, looping and the events run as in the engine.
namespace UnityEngine.Video
{
	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		private VideoClip m_Clip;
		private string m_Url;
		private bool m_Preparing;
		private bool m_Prepared;
		private double m_Length;
		private double m_Time;
		private bool m_Playing;

		public event EventHandler prepareCompleted;
		public event EventHandler loopPointReached;

		public bool isLooping { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool skipOnDrop { get; set; } = true;
		public float playbackSpeed { get; set; } = 1f;
		// The surface frames would be drawn on; it exists once the player is prepared.
		public Texture texture { get; private set; }

		public VideoClip clip
		{
			get => m_Clip;
			set
			{
				m_Clip = value;
				Unload();
			}
		}

		public string url
		{
			get => m_Url;
			set
			{
				m_Url = value;
				Unload();
			}
		}

		public bool isPaused => !m_Playing;
		// Seconds; 0 until the player is prepared.
		public double length => m_Prepared ? m_Length : 0.0;

		public double time
		{
			get => m_Time;
			set => m_Time = value < 0.0 ? 0.0 : value;
		}

		private void Unload()
		{
			m_Preparing = false;
			m_Prepared = false;
			m_Playing = false;
			m_Time = 0.0;
			texture = null;
		}

		// Opening the source takes until a later frame, when prepareCompleted is raised.
		public void Prepare()
		{
			if (!m_Prepared) m_Preparing = true;
		}

		public void Play()
		{
			Prepare();
			m_Playing = true;
		}

		public void Pause()
		{
			Prepare();
			m_Playing = false;
		}

		private void OnEnable()
		{
			if (playOnAwake && (m_Clip != null || !string.IsNullOrEmpty(m_Url)))
			{
				Play();
			}
		}

		private void Update()
		{
			if (m_Preparing)
			{
				m_Preparing = false;
				m_Length = m_Clip != null ? m_Clip.length : VideoFileInfo.ReadDuration(m_Url);
				texture = new RenderTexture();
				m_Prepared = true;
				prepareCompleted?.Invoke(this);
				return;
			}
			if (!m_Prepared || !m_Playing) return;
			m_Time += Time.deltaTime * playbackSpeed;
			if (m_Time >= m_Length)
			{
				// A source of unknown length has no loop point to pass.
				if (isLooping && m_Length <= 0.0)
				{
					m_Time = 0.0;
					return;
				}
				if (isLooping)
				{
					m_Time = m_Length > 0.0 ? m_Time % m_Length : 0.0;
				}
				else
				{
					m_Time = m_Length;
					m_Playing = false;
				}
				loopPointReached?.Invoke(this);
			}
		}
	}
}
