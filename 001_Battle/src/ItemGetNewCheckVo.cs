/// <summary>
/// SetData flags the entry new when the count rises above the stored one, which starts at -1.
/// </summary>
public class ItemGetNewCheckVo
{
	public string type;

	public string id;

	public bool isNew;

	public int curNum = -1;

	public void SetData(int num)
	{
		if (this.curNum < num)
		{
			this.isNew = true;
		}
		this.curNum = num;
	}

	public void SetOld()
	{
		this.isNew = false;
	}
}
