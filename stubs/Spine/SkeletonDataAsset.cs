// Stand-in for spine-unity's SkeletonDataAsset (2.x, global namespace): a blank asset; there is no
// skeleton data to read.
using UnityEngine;

public class SkeletonDataAsset : ScriptableObject
{
}
