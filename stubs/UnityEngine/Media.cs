// Stand-in for the Unity engine (a host, not rebuilt): LineRenderer, TrailRenderer, ParticleSystem,
// AudioClip and AudioSource keep what they were told to draw or play; nothing is rendered or heard.
namespace UnityEngine
{
	public class LineRenderer : Component
	{
		private Vector3[] positions = new Vector3[0];

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref positions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			return positions[index];
		}
	}

	public class TrailRenderer : Component
	{
	}

	public class ParticleSystem : Component
	{
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}
	}
}
