/*
 * Builds a tree of named nodes from slash-separated paths and lets a change climb upward. AddNode
 * and FindNode both start at the root field and walk one path segment per level through the
 * children dictionary, keyed by segment name. Update calls Invoke, which calls Update on the
 * parent, so one call climbs until it reaches a node with a null parent.
 */
using System;
using System.Collections.Generic;

public class ReadMessageNode
{
	public ReadMessageNode root;

	public ReadMessageNode parent;

	public Action<bool> action;

	public int type;

	public string name;

	public int num;

	public int hasRed;

	public Dictionary<string, ReadMessageNode> children = new Dictionary<string, ReadMessageNode>();

	public int firstRed;

	public ReadMessageNode(string name, ReadMessageNode root, ReadMessageNode parent, int type = 0)
	{
		this.name = name;
		this.hasRed = -1;
		this.parent = parent;
		this.root = root;
	}

	/// <summary>
	/// Creates each missing segment under root, not under this node. For example, "menu/social" on
	/// an empty tree adds menu, then social under it, and returns social.
	/// </summary>
	public ReadMessageNode AddNode(string path)
	{
		string[] array = path.ToArray('/', true, true);
		ReadMessageNode readMessageNode = root;
		ReadMessageNode rootnode = root;
		for (int i = 0; i < array.Length; i++)
		{
			if (!readMessageNode.children.ContainsKey(array[i]))
			{
				readMessageNode.children.Add(array[i], new ReadMessageNode(array[i], rootnode, readMessageNode));
			}
			readMessageNode = readMessageNode.children[array[i]];
		}
		return readMessageNode;
	}

	/// <summary>
	/// A segment with no matching child is skipped and the walk stays where it is, so
	/// "menu/x/social" still reaches social. Null means no segment matched at all.
	/// </summary>
	public ReadMessageNode FindNode(string path)
	{
		string[] array = path.ToArray('/', true, true);
		ReadMessageNode readMessageNode = root;
		for (int i = 0; i < array.Length; i++)
		{
			if (readMessageNode.children.ContainsKey(array[i]))
			{
				readMessageNode = readMessageNode.children[array[i]];
			}
		}
		if (readMessageNode == root)
		{
			return null;
		}
		return readMessageNode;
	}

	public void DeleteNode(string path)
	{
	}

	public void Update()
	{
		if (children.Count == 0)
		{
			UpdateData();
		}
		else
		{
			foreach (ReadMessageNode value in children.Values)
			{
				if (value.hasRed != 0)
				{
				}
			}
		}
		Invoke();
	}

	protected void UpdateData()
	{
	}

	public void Invoke()
	{
		if (parent != null)
		{
			parent.Update();
		}
	}

	public void UpdateAll()
	{
	}
}
