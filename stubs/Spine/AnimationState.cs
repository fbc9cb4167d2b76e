// Stand-in for the Spine runtime's Spine.AnimationState (2.x delegate events). Every animation is
// taken to last a nominal second of game time: a looping one raises Complete each second and keeps
// playing; a non-looping one raises Complete, then End, and leaves its track empty. Setting or
// clearing a track raises End for the entry it replaces (while GetCurrent still returns it), and
// Start for the new one.
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

		public event StartEndDelegate Start;
		public event StartEndDelegate End;
		public event CompleteDelegate Complete;

		/// <summary>Nominal length of every animation, in game seconds.</summary>
		internal const float Duration = 1f;

		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(animationName, loop);
			while (tracks.Count <= trackIndex) tracks.Add(null);
			if (tracks[trackIndex] != null && End != null) End(this, trackIndex);
			tracks[trackIndex] = entry;
			if (Start != null) Start(this, trackIndex);
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		public void ClearTrack(int trackIndex)
		{
			if (trackIndex >= tracks.Count || tracks[trackIndex] == null) return;
			TrackEntry entry = tracks[trackIndex];
			if (End != null) End(this, trackIndex);
			if (tracks[trackIndex] == entry) tracks[trackIndex] = null;
		}

		internal void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; ++i)
			{
				TrackEntry entry = tracks[i];
				if (entry == null) continue;
				float last = entry.time;
				entry.time += delta;
				int before = (int)(last / Duration), after = (int)(entry.time / Duration);
				if (after <= before) continue;

				if (Complete != null) Complete(this, i, after);
				// A handler may have set another animation on this track.
				if (!entry.loop && tracks[i] == entry) ClearTrack(i);
			}
		}
	}
}
