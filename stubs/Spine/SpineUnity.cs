// Stand-in for spine-unity (Spine.Unity): the skeleton components and assets the game uses.
using UnityEngine;

namespace Spine.Unity
{
	public interface ISkeletonAnimation
	{
		Skeleton Skeleton { get; }
	}

	public class SkeletonDataAsset : ScriptableObject
	{
		public SkeletonData skeletonData = new SkeletonData();
		public SkeletonData GetSkeletonData(bool quiet) { return skeletonData; }
	}

	public static class SpineAttachment
	{
		// attachmentPath is "skin/slot/attachment"; null when the asset's skin has no such attachment.
		public static Attachment GetAttachment(string attachmentPath, SkeletonDataAsset skeletonDataAsset)
		{
			var parts = attachmentPath.Split('/');
			if (parts.Length < 3 || skeletonDataAsset == null) return null;
			var skin = skeletonDataAsset.GetSkeletonData(true).FindSkin(parts[0]);
			return skin == null ? null : skin.GetAttachment(parts[1], parts[2]);
		}
	}

	public class SkeletonRenderer : MonoBehaviour, ISkeletonAnimation
	{
		public SkeletonDataAsset skeletonDataAsset;
		Skeleton skeletonValue;

		// Made from the data asset (or empty data) on first use.
		public Skeleton skeleton
		{
			get { if (skeletonValue == null) Initialize(false); return skeletonValue; }
			set { skeletonValue = value; }
		}

		public Skeleton Skeleton { get { return skeleton; } }

		protected SkeletonData Data { get { return skeletonDataAsset == null ? new SkeletonData() : skeletonDataAsset.GetSkeletonData(false); } }

		public virtual void Initialize(bool overwrite)
		{
			if (skeletonValue != null && !overwrite) return;
			skeletonValue = new Skeleton(Data);
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		AnimationState stateValue;

		public AnimationState state
		{
			get { if (stateValue == null) stateValue = new AnimationState(skeleton.Data); return stateValue; }
		}

		public AnimationState AnimationState { get { return state; } }

		public override void Initialize(bool overwrite)
		{
			base.Initialize(overwrite);
			if (overwrite) stateValue = null;
		}

		/// <summary>
		/// Only advances the animation state and applies nothing to the skeleton, whereas
		/// spine-unity's SkeletonAnimation applies the state and updates the skeleton's world
		/// transform each frame.
		/// </summary>
		public void Update() { if (stateValue != null) stateValue.Update(Time.deltaTime); }
	}

	public class MecanimTranslator
	{
		public Animator Animator { get; internal set; }
	}

	public class SkeletonMecanim : SkeletonRenderer
	{
		MecanimTranslator translator;

		public MecanimTranslator Translator
		{
			get { if (translator == null) translator = new MecanimTranslator { Animator = GetComponent<Animator>() }; return translator; }
		}

		public override void Initialize(bool overwrite)
		{
			base.Initialize(overwrite);
			translator = null;
		}
	}
}
