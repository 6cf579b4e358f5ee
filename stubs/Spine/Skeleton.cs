// Stand-in for the Spine runtime (Spine): skeleton data, skins, slots and attachments, kept as plain values.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class ExposedList<T>
	{
		public T[] Items = new T[0];
		public int Count;

		public void Add(T item)
		{
			if (Count == Items.Length) System.Array.Resize(ref Items, Count * 2 + 4);
			Items[Count++] = item;
		}
	}

	public class Attachment
	{
		public string Name { get; private set; }
		public Attachment(string name) { Name = name; }
	}

	public class SlotData
	{
		public string Name { get; private set; }
		public string AttachmentName;
		public SlotData(string name) { Name = name; }
	}

	// Attachments by slot name and attachment name.
	public class Skin
	{
		readonly Dictionary<string, Attachment> attachments = new Dictionary<string, Attachment>();
		public string Name { get; private set; }
		public Skin(string name) { Name = name; }
		/// <summary>
		/// Entries are keyed by slot name joined to the attachment name with a slash, whereas
		/// Spine's Skin keys them by slot index.
		/// </summary>
		public void SetAttachment(string slotName, string name, Attachment attachment) { attachments[slotName + "/" + name] = attachment; }
		public Attachment GetAttachment(string slotName, string name)
		{
			Attachment a;
			return name != null && attachments.TryGetValue(slotName + "/" + name, out a) ? a : null;
		}
	}

	public class Animation
	{
		public string Name { get; private set; }
		public float Duration;
		public Animation(string name, float duration) { Name = name; Duration = duration; }
	}

	// What a skeleton asset holds; filled by whoever loads the asset.
	public class SkeletonData
	{
		public string Name;
		public List<SlotData> Slots = new List<SlotData>();
		public List<Skin> Skins = new List<Skin>();
		public Skin DefaultSkin;
		public List<Animation> Animations = new List<Animation>();

		public Skin FindSkin(string skinName) { return skinName == "default" && DefaultSkin != null ? DefaultSkin : Skins.Find(s => s.Name == skinName); }
		public Animation FindAnimation(string animationName) { return Animations.Find(a => a.Name == animationName); }
	}

	public class Slot
	{
		readonly Skeleton skeleton;
		public SlotData Data { get; private set; }
		public Attachment Attachment { get; set; }

		public Slot(SlotData data, Skeleton skeleton) { Data = data; this.skeleton = skeleton; }

		// Back to the setup attachment, looked up in the current skin and then the default skin.
		public void SetToSetupPose() { Attachment = skeleton.GetAttachment(Data.Name, Data.AttachmentName); }
	}

	public class Skeleton
	{
		public SkeletonData Data { get; private set; }
		public ExposedList<Slot> Slots { get; private set; }
		public Skin Skin { get; private set; }
		public float R = 1f, G = 1f, B = 1f, A = 1f;

		public Skeleton(SkeletonData data)
		{
			Data = data;
			Slots = new ExposedList<Slot>();
			foreach (var sd in data.Slots) Slots.Add(new Slot(sd, this));
			SetSlotsToSetupPose();
		}

		/// <summary>
		/// An unknown name gives a new empty skin here, so every lookup through it falls back to
		/// the default skin; Spine's SetSkin throws an ArgumentException instead.
		/// </summary>
		public void SetSkin(string skinName) { Skin = Data.FindSkin(skinName) ?? new Skin(skinName); }

		public void SetSlotsToSetupPose() { for (int i = 0; i < Slots.Count; i++) Slots.Items[i].SetToSetupPose(); }

		public Slot FindSlot(string slotName)
		{
			for (int i = 0; i < Slots.Count; i++) if (Slots.Items[i].Data.Name == slotName) return Slots.Items[i];
			return null;
		}

		public Attachment GetAttachment(string slotName, string attachmentName)
		{
			Attachment a = Skin == null ? null : Skin.GetAttachment(slotName, attachmentName);
			if (a == null && Data.DefaultSkin != null) a = Data.DefaultSkin.GetAttachment(slotName, attachmentName);
			return a;
		}

		public void SetColor(Color color) { R = color.r; G = color.g; B = color.b; A = color.a; }
		public Color GetColor() { return new Color(R, G, B, A); }
	}
}
