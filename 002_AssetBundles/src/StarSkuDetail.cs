/*
 * Product details for one store item, filled from one element of the JSON array that the Java
 * plugin returns for a SKU query.
 */
using LitJson;

public class StarSkuDetail
{
	public string fpid;
	public string price_info;
	public string price;
	public string productName;
	public string productInfo;
	public string currency;
	
	public StarSkuDetail(){
		
	}
	//==============================================================

	public StarSkuDetail setData(LitJson.JsonData data){
		this.fpid = data["fpid"].ToString();
        this.price_info = data["price_info"].ToString();
        this.price = data["price"].ToString();
        this.productName = data["productName"].ToString();
        this.productInfo = data["productInfo"].ToString();
        this.currency = data["currency"].ToString();
		return this;
	}
}
