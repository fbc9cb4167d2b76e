// Stand-in for the Spine runtime's Spine.TrackEntry (2.x): the animation playing on a track; its
// ToString is the animation's name.
namespace Spine
{
	public class TrackEntry
	{
		internal readonly string name;
		internal readonly bool loop;
		internal float time;

		internal TrackEntry(string name, bool loop)
		{
			this.name = name;
			this.loop = loop;
		}

		public override string ToString()
		{
			return name;
		}
	}
}
