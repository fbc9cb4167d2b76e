// Stand-in for the Spine runtime's Spine.Skeleton (2.x): only its horizontal flip.
namespace Spine
{
	public class Skeleton
	{
		public bool FlipX { get; set; }
	}
}
