// Stand-in for the Spine runtime (Spine, Spine.Unity), a skeletal animation renderer: it keeps the
// renderer's initial skin, the animation state's current animation per track with its time scale, and the
// setup pose request; it draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		/// <summary>Puts the bones back in their setup pose; with nothing drawn there is nothing to move.</summary>
		public void SetToSetupPose() { }
	}

	public class TrackEntry
	{
		public string animationName;
		public bool loop;
		public float timeScale = 1f;
	}

	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return tracks[trackIndex] = new TrackEntry { animationName = animationName, loop = loop };
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}
	}
}

namespace Spine.Unity
{
	public class AtlasAsset : Object
	{
		public void Clear() { }
	}

	public class SkeletonDataAsset : Object
	{
		public AtlasAsset[] atlasAssets = new AtlasAsset[0];

		public void Clear() { }
	}

	public class SkeletonRenderer : MonoBehaviour
	{
		public SkeletonDataAsset skeletonDataAsset;
		public string initialSkinName;
		Skeleton skeletonValue;

		public Skeleton skeleton { get { if (skeletonValue == null) Initialize(true); return skeletonValue; } }

		/// <summary>Builds the skeleton again with the initial skin.</summary>
		public void Initialize(bool overwrite)
		{
			if (!overwrite && skeletonValue != null) return;
			skeletonValue = new Skeleton();
		}

		internal override void AfterClone() { skeletonValue = null; }
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		AnimationState stateValue;

		public AnimationState state { get { return stateValue ?? (stateValue = new AnimationState()); } }

		internal override void AfterClone()
		{
			base.AfterClone();
			stateValue = null;
		}
	}

	public class SkeletonAnimator : SkeletonRenderer { }
}
