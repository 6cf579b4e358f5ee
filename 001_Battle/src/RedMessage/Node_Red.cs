/*
 * Adds a red-dot flag to each tree node. A node is red only when it and all its ancestors are open
 * and either its own check or one of its children is red. UpdateAllRed then dispatches every
 * node's flag, keyed by its full path, through RedNodeEventManager.
 */
namespace RedMessage
{
	public class Node_Red : Node
	{
		protected bool isRed;

		protected bool isSetOpen;

		protected bool isOpen = true;

		protected string _openName = "";

		public override void UpdateDeapth2RootCurStatus()
		{
			base.UpdateDeapth2RootCurStatus();
			if (!this.IsTopOpen() || !this.IsOpen())
			{
				this.isRed = false;
				return;
			}
			// Children's stored flags are read, not recomputed, so they must already be updated,
			// which the post-order walk guarantees.
			this.isRed = this.GetSelfRed();
			if (!this.isRed)
			{
				this.isRed = this.IsChildHasRed();
			}
		}

		public override bool IsTopOpen()
		{
			// For a child this returns true only when the parent and all its ancestors are open;
			// only the root returns its own isOpen.
			return (this.parent == null) ? this.isOpen : (this.parent.IsOpen() && this.parent.IsTopOpen());
		}

		/// <summary>
		/// Drops the cached open state and recomputes it, so the top-down data pass refreshes
		/// openness before the status pass reads it.
		/// </summary>
		public override void UpdateRoot2DeapthData()
		{
			this.isSetOpen = false;
			this.IsOpen();
		}

		public bool GetCurRed()
		{
			return this.isRed;
		}

		/// <summary>
		/// Every child must be a Node_Red, or the cast throws InvalidCastException.
		/// </summary>
		protected bool IsChildHasRed()
		{
			bool result = false;
			foreach (Node node in this.DicNodes.Values)
			{
				if (((Node_Red)node).GetCurRed())
				{
					result = true;
				}
			}
			return result;
		}

		public virtual bool GetSelfRed()
		{
			return false;
		}

		public override int GetCount()
		{
			return 0;
		}

		public void UpdateAllRed()
		{
			RedNodeEventManager.DispatchEvent(base.GetTotalName(), this.isRed);
			foreach (Node node in this.DicNodes.Values)
			{
				((Node_Red)node).UpdateAllRed();
			}
		}

		public virtual bool GetRed(object data)
		{
			return this.isRed;
		}

		public override void Clear()
		{
			base.Clear();
			this.isSetOpen = false;
		}

		/// <summary>
		/// SetOpenSelf runs once, and its result is cached until UpdateRoot2DeapthData or Clear
		/// resets isSetOpen.
		/// </summary>
		public override bool IsOpen()
		{
			if (!this.isSetOpen)
			{
				this.isSetOpen = true;
				this.isOpen = this.SetOpenSelf();
			}
			return this.isOpen;
		}

		public virtual bool SetOpenSelf()
		{
			return true;
		}
	}
}
