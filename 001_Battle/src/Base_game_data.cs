using LitJson;

/// <summary>
/// 游戏中的Data整理
/// </summary>
public class Base_game_data
{

	/// <summary>
	/// 索引
	/// </summary>
	/// <value>The identifier.</value>
	public int id { get; set; }
	
	/// <summary>
	/// 数据的名字
	/// </summary>
	/// <value>The name.</value>
	public string name { get; set; }


	/// <summary>
	/// 数据的Key
	/// </summary>
	/// <value>The key value.</value>
	public string keyValue { get; set; }
	
	/// <summary>
	/// 数据
	/// </summary>
	/// <value>The data.</value>
	public string data { get; set; }


	/// <summary>
	/// 数据格式
	/// </summary>
	/// <value>The format of the data.</value>
	public string dataFormat { get; set; }




	/// <summary>
	/// 数据的描述
	/// </summary>
	/// <value>The info.</value>
	public string info { get; set; }

}
