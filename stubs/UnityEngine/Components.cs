// Stand-ins for the engine components the scripts touch, with no rendering, physics or sound: Camera,
// legacy Animation (a clip "plays" for a nominal second of game time, or until stopped when looping, and
// sends the events that World's table gives the missing clip),
// Animator, ParticleSystem (alive for a second after playing), Rigidbody2D, colliders, AudioSource,
// MeshRenderer/Material, AudioClip.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture { get; set; }

		public void Render() { }

		/// <summary>No projection: the world point is the screen point.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class Animation : Behaviour
	{
		/// <summary>Game seconds a clip plays for.</summary>
		internal const float ClipLength = 1f;
		/// <summary>Every Animation made; World.Step calls Tick for their events and automatic play.</summary>
		static readonly List<Animation> sAll = new List<Animation>();

		readonly Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
		AnimationState mPlaying;
		/// <summary>The scene or prefab plays the default clip whenever the object is shown.</summary>
		internal bool mPlayWhenShown;
		string[] mEvents;
		int mSent;
		bool mWasShown;

		public Animation() { sAll.Add(this); }

		public AnimationState this[string name]
		{
			get
			{
				if (!mStates.TryGetValue(name, out AnimationState s)) mStates[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool Play() { return Play(""); }

		public bool Play(string animation)
		{
			mPlaying = this[animation];
			mPlaying.mStart = Time.sTime;
			mPlaying.time = 0f;
			mEvents = World.ClipEvents(gameObject, animation);
			mSent = 0;
			return true;
		}

		/// <summary>Plays the automatic clip of an object just shown, and sends each shown object's clip events as
		/// their time comes: spread evenly over the clip, the last at its end, to the scripts on its object.</summary>
		internal static void Tick()
		{
			sAll.RemoveAll(a => a.mDestroyed);
			foreach (Animation a in sAll.ToArray())
			{
				bool shown = !a.mDestroyed && a.enabled && a.gameObject.activeInHierarchy;
				if (shown && !a.mWasShown && a.mPlayWhenShown) a.Play();
				a.mWasShown = shown;
				while (shown && !a.mDestroyed && a.mPlaying != null && a.mEvents != null && a.mSent < a.mEvents.Length
					&& (Time.sTime - a.mPlaying.mStart) * a.mPlaying.speed * a.mEvents.Length >= (a.mSent + 1) * ClipLength - 1e-6)
					World.SendMessage(a.gameObject, a.mEvents[a.mSent++], null, false);
			}
		}

		public void Stop() { mPlaying = null; }

		public bool isPlaying
		{
			get
			{
				if (mPlaying == null) return false;
				if (mPlaying.wrapMode == WrapMode.Loop || mPlaying.wrapMode == WrapMode.PingPong) return true;
				float speed = mPlaying.speed <= 0f ? 1f : mPlaying.speed;
				return (Time.sTime - mPlaying.mStart) * speed < ClipLength;
			}
		}
	}

	public class AnimationState
	{
		internal double mStart;

		public string name { get; internal set; }

		public float time { get; set; }

		public float speed { get; set; } = 1f;

		public WrapMode wrapMode { get; set; }
	}

	public class Animator : Behaviour { }

	public class ParticleSystem : Component
	{
		double mStart = Time.sTime;
		bool mPlaying = true;

		public void Play() { Play(true); }

		public void Play(bool withChildren)
		{
			mStart = Time.sTime;
			mPlaying = true;
		}

		public void Stop(bool withChildren) { mPlaying = false; }

		public void Clear() { }

		public void Clear(bool withChildren) { }

		public bool IsAlive(bool withChildren) { return mPlaying && Time.sTime - mStart < Animation.ClipLength; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }

		public float gravityScale { get; set; } = 1f;
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		/// <summary>No physics: only a tapped object's Collider2D is hit (Input.QueueTap).</summary>
		public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance)
		{
			Collider2D hit = Input.Tapped == null ? null : Input.Tapped.GetComponent<Collider2D>();
			return hit == null ? new RaycastHit2D[0] : new[] { new RaycastHit2D { collider = hit } };
		}
	}

	public class AudioSource : Behaviour
	{
		public bool loop { get; set; }
	}

	public class AudioClip : Object { }

	public class Material : Object
	{
		public int renderQueue { get; set; }
	}

	public class Renderer : Component
	{
		Material mMaterial = new Material();

		public Material sharedMaterial { get { return mMaterial; } set { mMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }
}
