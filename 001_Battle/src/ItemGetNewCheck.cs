/*
 * Keeps tracked entries keyed by type and id joined together, and reports whether any entry is
 * marked new.
 */
using System.Collections.Generic;

public class ItemGetNewCheck
{
	private Dictionary<string, ItemGetNewCheckVo> dicCheck = new Dictionary<string, ItemGetNewCheckVo>();

	public void Push(ItemGetNewCheckVo vo)
	{
		// The key has no separator, so type "a" with id "12" gives "a12". A repeated key keeps the
		// first entry.
		string key = vo.type + vo.id;
		if (!this.dicCheck.ContainsKey(key))
		{
			this.dicCheck.Add(key, vo);
		}
	}

	public void Remove(string key)
	{
		if (this.dicCheck.ContainsKey(key))
		{
			this.dicCheck.Remove(key);
		}
	}

	public ItemGetNewCheckVo Get(string key)
	{
		return this.dicCheck.ContainsKey(key) ? this.dicCheck[key] : null;
	}

	/// <summary>
	/// Unknown keys are ignored.
	/// </summary>
	public void Set(string key, int num)
	{
		ItemGetNewCheckVo itemGetNewCheckVo = this.Get(key);
		if (itemGetNewCheckVo != null)
		{
			itemGetNewCheckVo.SetData(num);
		}
	}

	/// <summary>
	/// Every entry is set to not new.
	/// </summary>
	public void SetAll(bool value)
	{
		foreach (ItemGetNewCheckVo current in this.dicCheck.Values)
		{
			current.isNew = false;
		}
	}

	public void RemoveAll()
	{
		this.dicCheck.Clear();
	}

	public bool HaveNew()
	{
		foreach (ItemGetNewCheckVo current in this.dicCheck.Values)
		{
			if (current.isNew)
			{
				return true;
			}
		}
		return false;
	}
}
