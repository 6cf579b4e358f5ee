/*
 * Holds one exchange offer as strings read from server JSON: the offer id, the item string, the
 * cost item and amount from the nested cost object, and the n_c and n_m counts.
 */
using LitJson;

public class ExchangeItemCellVo
{
	public string exid;

	public string Iid;

	public string needIid;

	public string needNum;

	public string n_c;

	public string n_m;

	public void SetData(JsonData _js)
	{
		this.exid = _js["exid"].ToString();
		this.Iid = _js["i_s"].ToString();
		this.needIid = _js["cost"]["i"].ToString();
		this.needNum = _js["cost"]["n"].ToString();
		this.n_c = _js["n_c"].ToString();
		this.n_m = _js["n_m"].ToString();
	}
}
