// Stand-in for the engine's audio: nothing is heard; an AudioSource logs "Sound: <clip>" for each sound it plays
// (muted or silent sounds log nothing) and counts a clip as playing for its length, by the unscaled clock.
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		// Seconds; clips have no content here, so each lasts a second unless the host says otherwise.
		public float length { get; set; } = 1f;
	}

	// The ears of the scene (a camera's component in the host's table).
	public sealed partial class AudioListener : Behaviour
	{
	}

	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;

		bool playing;
		float clipEnd;
		float oneShotEnd;

		public bool isPlaying
		{
			get { return playing && (loop || Time.unscaledTime < clipEnd) || Time.unscaledTime < oneShotEnd; }
		}

		static float Length(AudioClip clip, float pitch)
		{
			return clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f);
		}

		static void Sound(AudioClip clip, float volume)
		{
			if (volume > 0f)
				Debug.Log("Sound: " + clip.name);
		}

		bool CanPlay()
		{
			if (isActiveAndEnabled)
				return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		public void Play()
		{
			if (clip == null || !CanPlay())
				return;
			playing = true;
			clipEnd = Time.unscaledTime + Length(clip, pitch);
			if (!mute)
				Sound(clip, volume);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null)
			{
				Debug.LogError("PlayOneShot was called with a null AudioClip.");
				return;
			}
			if (!CanPlay())
				return;
			oneShotEnd = Mathf.Max(oneShotEnd, Time.unscaledTime + Length(clip, pitch));
			if (!mute)
				Sound(clip, volume * volumeScale);
		}

		public void Stop()
		{
			playing = false;
			oneShotEnd = 0f;
		}

		// Nothing resumes a paused sound here but Play, which starts it again.
		public void Pause()
		{
			Stop();
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			if (clip != null)
				Sound(clip, volume);
		}
	}
}
