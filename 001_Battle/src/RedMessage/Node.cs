/*
 * Builds a tree of named nodes addressed by slash-separated paths, and walks it in fixed orders so
 * subclasses can refresh data and status. The path segment at index depth + 1 names the child
 * below a node, so the root sits at depth 0 and the first segment is its own name. UpdateAllNode
 * updates data from the root down, then status from the leaves up, then along the parent chain.
 * The virtual hooks are empty here and are filled by subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RedMessage
{
	public class Node
	{
		/// <summary>
		/// Set only by AddNode(Node) from the parent's root and cleared on removal. The path-based
		/// AddNode does not set it.
		/// </summary>
		public Node root;

		public string data = "";

		public string name;

		/// <summary>
		/// Index of this node's segment in a path; in "a/b/c" the node named b has depth 1.
		/// </summary>
		public int deapth;

		/// <summary>
		/// Children keyed by name, so each name appears once per parent.
		/// </summary>
		public Dictionary<string, Node> DicNodes = new Dictionary<string, Node>();

		public Node parent;

		/// <summary>
		/// Segments at or before this node's depth are not compared with any names, so on a root at
		/// depth 0 the path "x/b/c" adds b and c just as "a/b/c" does. An existing child keeps its
		/// data.
		/// </summary>
		public void AddNode(string name, string data = "")
		{
			string[] array = name.Split(new char[]
			{
				'/'
			});
			// Name segments are indexed by deapth, so the segment after this node's depth names
			// the child.
			int num = this.deapth + 1;
			if (num < array.Length)
			{
				string text = array[num];
				if (!this.DicNodes.ContainsKey(text))
				{
					// GetNewNode is overridable so subclasses create their own node type.
					Node node = this.GetNewNode(text, num, data);
					node.parent = this;
					this.DicNodes.Add(text, node);
					// The new child receives the whole path and adds the deeper segments itself.
					node.AddNode(name, data);
				}
				else
				{
					this.DicNodes[text].AddNode(name, data);
				}
			}
		}

		public virtual bool IsOpen()
		{
			return true;
		}

		/// <summary>
		/// Attaches a built node one level below this one and copies this node's root to it. An
		/// empty name is logged and rejected, and a duplicate name keeps the existing child. Depths
		/// inside n's own subtree are not changed.
		/// </summary>
		public void AddNode(Node n)
		{
			if (string.IsNullOrEmpty(n.name))
			{
				Debug.LogError("TreeNodeName is Empty");
				return;
			}
			if (!this.DicNodes.ContainsKey(n.name))
			{
				n.root = this.root;
				n.parent = this;
				n.deapth = this.deapth + 1;
				this.DicNodes.Add(n.name, n);
			}
		}

		/// <summary>
		/// Attaches this node under n.
		/// </summary>
		public void AddNodeByParent(Node n)
		{
			n.AddNode(this);
		}

		/// <summary>
		/// Detaches the node found by path from its parent and returns it, or returns null when
		/// none is found. By default its subtree is cleared too.
		/// </summary>
		public Node RemoveNode(string name, string data = "", bool needClearAll = true)
		{
			Node node = this.FindNode(name, data);
			if (node != null)
			{
				if (node.parent != null)
				{
					node.parent.DicNodes.Remove(node.name);
				}
				node.parent = null;
				node.root = null;
				if (needClearAll)
				{
					node.Clear();
				}
			}
			return node;
		}

		/// <summary>
		/// Joins names from the root down with '/', so root a, child b and grandchild c give
		/// "a/b/c". A parent whose total name is empty is left out.
		/// </summary>
		public string GetTotalName()
		{
			string text = "";
			if (this.parent != null)
			{
				text = this.parent.GetTotalName();
			}
			if (string.IsNullOrEmpty(text))
			{
				return this.name;
			}
			return text + "/" + this.name;
		}

		public Node FindNode(string name, string data = "")
		{
			string[] array = name.Split(new char[]
			{
				'/'
			});
			// A single-segment path matches only this node's own name, whatever its depth.
			if (array.Length == 1)
			{
				return (!(array[0] == this.name)) ? null : this;
			}
			int num = this.deapth + 1;
			if (num < array.Length)
			{
				string key = array[num];
				if (!this.DicNodes.ContainsKey(key))
				{
					return null;
				}
				Node node = this.DicNodes[key];
				// The search stops at the last segment. For root a, "a/b/c" looks up b, then b
				// looks up c and returns it. The first segment is never checked against the root,
				// and data is passed along but never compared.
				if (key == node.name && num == array.Length - 1)
				{
					return node;
				}
				return node.FindNode(name, data);
			}
			return null;
		}

		/// <summary>
		/// Post-order walk: every child subtree finishes first, so a parent's status can read its
		/// children's results.
		/// </summary>
		public void UpdateDeapth2Root()
		{
			IEnumerator enumerator = this.DicNodes.Keys.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					string text = (string)enumerator.Current;
					this.DicNodes[text].UpdateDeapth2Root();
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = (enumerator as IDisposable)) != null)
				{
					disposable.Dispose();
				}
			}
			this.UpdateDeapth2RootAll();
		}

		public void UpdateRoot2DeapthAll()
		{
			this.UpdateRoot2DeapthData();
		}

		public virtual void UpdateRoot2DeapthData()
		{
		}

		public virtual void UpdateDeapth2RootCurStatus()
		{
		}

		public void UpdateDeapth2RootAll()
		{
			this.UpdateDeapth2RootData();
			this.UpdateDeapth2RootCurStatus();
		}

		/// <summary>
		/// Pre-order walk: this node's data update runs before any child's.
		/// </summary>
		public void UpdateRoot2Deapth()
		{
			this.UpdateRoot2DeapthAll();
			IEnumerator enumerator = this.DicNodes.Values.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Node node = (Node)enumerator.Current;
					node.UpdateRoot2Deapth();
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = (enumerator as IDisposable)) != null)
				{
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Data runs top-down, then status bottom-up, then this node and each ancestor that has a
		/// parent are refreshed again. The root itself is not refreshed by the last step.
		/// </summary>
		public virtual void UpdateAllNode()
		{
			this.UpdateRoot2Deapth();
			this.UpdateDeapth2Root();
			this.UpdateNode2Parent();
		}

		public virtual void UpdateNode2Parent()
		{
			if (this.parent != null)
			{
				this.UpdateDeapth2RootAll();
				this.parent.UpdateNode2Parent();
			}
		}

		public virtual void UpdateDeapth2RootData()
		{
		}

		protected virtual Node GetNewNode(string name, int deapth, string data = "")
		{
			return new Node
			{
				name = name,
				data = data,
				deapth = deapth
			};
		}

		public virtual void SetData(object obj)
		{
		}

		public virtual bool IsTopOpen()
		{
			return true;
		}

		/// <summary>
		/// Each child's subtree is cleared before that child is unlinked and its OnClear runs, and
		/// the map is emptied afterwards.
		/// </summary>
		public virtual void Clear()
		{
			IEnumerator enumerator = this.DicNodes.Values.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Node node = (Node)enumerator.Current;
					node.Clear();
					node.root = null;
					node.parent = null;
					node.OnClear();
				}
			}
			finally
			{
				IDisposable disposable;
				if ((disposable = (enumerator as IDisposable)) != null)
				{
					disposable.Dispose();
				}
			}
			this.DicNodes.Clear();
		}

		public virtual void OnClear()
		{
		}

		public virtual int GetCount()
		{
			return 0;
		}
	}
}
