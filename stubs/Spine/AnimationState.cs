// Stand-in for the Spine runtime (Spine): AnimationState and TrackEntry; Complete is raised each time an entry's animation reaches its duration.
using System.Collections.Generic;

namespace Spine
{
	public class TrackEntry
	{
		public int TrackIndex;
		public Animation Animation;
		public bool Loop;
		public float TrackTime;
		internal int completed;
		public event AnimationState.TrackEntryDelegate Complete;
		internal void OnComplete() { if (Complete != null) Complete(this); }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete;

		readonly SkeletonData data;
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public AnimationState(SkeletonData data) { this.data = data; }

		// An animation the data does not know runs with a duration of 0.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var anim = data.FindAnimation(animationName) ?? new Animation(animationName, 0f);
			var entry = new TrackEntry { TrackIndex = trackIndex, Animation = anim, Loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry e;
			return tracks.TryGetValue(trackIndex, out e) ? e : null;
		}

		public void Update(float delta)
		{
			foreach (var e in new List<TrackEntry>(tracks.Values))
			{
				e.TrackTime += delta;
				float d = e.Animation.Duration;
				int done = d <= 0f ? 1 : (int)(e.TrackTime / d);
				if (!e.Loop) done = System.Math.Min(done, 1);
				while (e.completed < done)
				{
					e.completed++;
					e.OnComplete();
					if (Complete != null) Complete(e);
				}
			}
		}
	}
}
