// Stand-in for Master Audio (DarkTonic.MasterAudio): DynamicSoundGroupCreator, the base that holds the groups, buses,
// ducking, custom events and playlists a prefab adds to MasterAudio.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class DynamicSoundGroupCreator : MonoBehaviour
	{
		public enum CreateItemsWhen { FirstEnableOnly, EveryEnable }

		public const int HardCodedBusOptions = 2;

		public bool errorOnDuplicates;
		public bool removeGroupsOnSceneChange = true;
		public CreateItemsWhen reUseMode = CreateItemsWhen.FirstEnableOnly;
		public bool itemsCreatedEventExpanded;
		public string itemsCreatedCustomEvent = string.Empty;
		public List<GroupBus> groupBuses = new List<GroupBus>();
		public List<DuckGroupInfo> musicDuckingSounds = new List<DuckGroupInfo>();
		public List<CustomEventCategory> customEventCategories = new List<CustomEventCategory>();
		public List<CustomEvent> customEventsToCreate = new List<CustomEvent>();
		public List<MasterAudio.Playlist> musicPlaylists = new List<MasterAudio.Playlist>();

		protected bool _hasCreated;
		protected Transform _trans;
		protected List<DynamicSoundGroup> _groupsToCreate = new List<DynamicSoundGroup>();
		protected List<string> _groupsToRemove = new List<string>();

		public List<DynamicSoundGroup> GroupsToCreate { get { return _groupsToCreate; } }

		protected virtual void Awake()
		{
			_trans = transform;
			_hasCreated = false;
		}

		// Collects the child groups and each group's child variations; first names are kept as the originals.
		public void PopulateGroupData()
		{
			if (_trans == null) _trans = transform;
			_groupsToCreate.Clear();
			foreach (var g in GetComponentsInChildren<DynamicSoundGroup>(true))
			{
				if (string.IsNullOrEmpty(g.originalName)) g.originalName = g.name;
				g.groupVariations.Clear();
				g.groupVariations.AddRange(g.GetComponentsInChildren<DynamicGroupVariation>(true));
				_groupsToCreate.Add(g);
			}
			foreach (var p in musicPlaylists) if (string.IsNullOrEmpty(p.originalPlaylistName)) p.originalPlaylistName = p.playlistName;
			foreach (var e in customEventsToCreate) if (string.IsNullOrEmpty(e.originalEventName)) e.originalEventName = e.EventName;
		}

		public virtual void CreateItems(bool isPool) { }

		public virtual void RemoveItems() { }

		// Fires the items-created custom event; custom events have no receivers in this stand-in.
		public void FireEvents() { }
	}
}
