// Stand-in for the Unity engine API (UnityEngine.Video): a plain replacement written from the game's callers. There is no decoder:
// a prepared video is a file that exists, and every video lasts a fixed 150 frames (3 s at the fixed step), one frame per game frame.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip = 0, Url = 1 }
    public enum VideoRenderMode { CameraFarPlane = 0, CameraNearPlane = 1, RenderTexture = 2, MaterialOverride = 3, APIOnly = 4 }
    public enum VideoAspectRatio { NoScaling = 0, FitVertically = 1, FitHorizontally = 2, FitInside = 3, FitOutside = 4, Stretch = 5 }
    public enum VideoAudioOutputMode { None = 0, AudioSource = 1, Direct = 2, APIOnly = 3 }

    public sealed class VideoClip : Object
    {
        public string originalPath { get; set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        // No decoder here: every video has this many frames.
        internal const ulong FixedFrameCount = 150;
        const double FrameRate = 50;

        [SerializeField] VideoSource m_Source = VideoSource.VideoClip;
        [SerializeField] string m_Url;
        [SerializeField] VideoClip m_Clip;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] bool m_WaitForFirstFrame = true;
        [SerializeField] bool m_IsLooping;
        [SerializeField] bool m_SkipOnDrop = true;
        /// <summary>
        /// Render mode, target texture, aspect ratio, audio output and skipOnDrop are only stored
        /// and are never read by playback here, since nothing is drawn or heard. Unity uses them to
        /// draw each frame and route the sound.
        /// </summary>
        [SerializeField] VideoRenderMode m_RenderMode;
        [SerializeField] RenderTexture m_TargetTexture;
        [SerializeField] VideoAspectRatio m_AspectRatio = VideoAspectRatio.FitHorizontally;
        [SerializeField] VideoAudioOutputMode m_AudioOutputMode = VideoAudioOutputMode.Direct;

        bool m_Prepared, m_Playing, m_StartPending, m_PreparedPending;
        string m_ErrorPending;
        long m_Frame;

        public event EventHandler started;
        public event EventHandler prepareCompleted;
        public event EventHandler loopPointReached;
        public event ErrorEventHandler errorReceived;

        public VideoSource source { get => m_Source; set => m_Source = value; }
        public string url { get => m_Url; set { if (m_Url != value) { m_Url = value; Unprepare(); } } }
        public VideoClip clip { get => m_Clip; set { if (m_Clip != value) { m_Clip = value; Unprepare(); } } }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool waitForFirstFrame { get => m_WaitForFirstFrame; set => m_WaitForFirstFrame = value; }
        public bool isLooping { get => m_IsLooping; set => m_IsLooping = value; }
        public bool skipOnDrop { get => m_SkipOnDrop; set => m_SkipOnDrop = value; }
        public VideoRenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public RenderTexture targetTexture { get => m_TargetTexture; set => m_TargetTexture = value; }
        public VideoAspectRatio aspectRatio { get => m_AspectRatio; set => m_AspectRatio = value; }
        public VideoAudioOutputMode audioOutputMode { get => m_AudioOutputMode; set => m_AudioOutputMode = value; }

        public bool isPrepared => m_Prepared;
        public bool isPlaying => m_Playing;
        public ulong frameCount => m_Prepared ? FixedFrameCount : 0;
        public long frame { get => m_Frame; set => m_Frame = Math.Max(0, value); }
        public double time { get => m_Frame / FrameRate; set => m_Frame = Math.Max(0, (long)Math.Round(value * FrameRate)); }

        void Unprepare()
        {
            m_Prepared = m_Playing = m_StartPending = false;
            m_Frame = 0;
        }

        // Readies the clip, or a url that names an existing file; else logs an error, tells errorReceived on the next frame and stays unprepared.
        public void Prepare()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Cannot Prepare a disabled VideoPlayer");
                return;
            }
            if (m_Prepared) return;
            // A url counts only when it names a local file that exists, and this is checked at
            // once. Unity also accepts remote addresses such as http ones and prepares them
            // asynchronously.
            if (m_Source == VideoSource.Url ? !string.IsNullOrEmpty(m_Url) && File.Exists(m_Url) : m_Clip != null)
            {
                m_Prepared = true;
                m_PreparedPending = true;
            }
            else
            {
                m_ErrorPending = "VideoPlayer cannot play url : " + (m_Source == VideoSource.Url ? m_Url : "(no clip)");
                Debug.LogError(m_ErrorPending);
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Cannot Play a disabled VideoPlayer");
                return;
            }
            if (!m_Prepared) Prepare();
            if (!m_Prepared || m_Playing) return;
            if (m_Frame >= (long)FixedFrameCount) m_Frame = 0;
            m_Playing = true;
            m_StartPending = true;
        }

        public void Pause() => m_Playing = false;

        public void Stop()
        {
            m_Playing = m_StartPending = false;
            m_Frame = 0;
        }

        internal override void EngineOnEnable()
        {
            if (m_PlayOnAwake && (m_Source == VideoSource.Url ? !string.IsNullOrEmpty(m_Url) : m_Clip != null)) Play();
        }

        internal override void EngineOnDisable() => Stop();

        // Once per game frame: "started" the frame after Play, then one video frame per game frame up to the end.
        internal void Advance()
        {
            if (!isActiveAndEnabled) return;
            if (m_PreparedPending)
            {
                m_PreparedPending = false;
                Raise(prepareCompleted);
            }
            if (m_ErrorPending != null)
            {
                string message = m_ErrorPending;
                m_ErrorPending = null;
                Raise(errorReceived, d => ((ErrorEventHandler)d)(this, message));
            }
            if (!m_Playing) return;
            if (m_StartPending)
            {
                m_StartPending = false;
                Raise(started);
                if (!m_Playing) return;
            }
            m_Frame++;
            if (m_Frame < (long)FixedFrameCount) return;
            if (m_IsLooping) m_Frame = 0;
            else
            {
                m_Frame = (long)FixedFrameCount;
                m_Playing = false;
            }
            Raise(loopPointReached);
        }

        void Raise(EventHandler h) => Raise(h, d => ((EventHandler)d)(this));

        // each listener in turn; one that throws is logged and the others still hear
        void Raise(Delegate h, Action<Delegate> call)
        {
            if (h == null) return;
            foreach (Delegate d in h.GetInvocationList())
            {
                try { call(d); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
