/*
 * Skill row whose property and infoproperty columns hold JSON text; JsonProperty and
 * JsonInfoProperty each parse theirs on first read and cache it. Info copies info and swaps each
 * #vd_i# marker for the i-th value of a Base_equippet_skillInfo built from the parsed infoproperty
 * with argument 1, wrapped in a green color tag; it stays an empty string while infoproperty is
 * null or empty.
 */
using LitJson;
using System.Collections.Generic;

public class Base_equippet_skill  {

	public int id { get; set; }
	public string name { get; set; }
	public string property { get; set; }
	public string info { get; set; }
	public string infoproperty { get; set; }

	private JsonData _jsonProperty;
	public JsonData JsonProperty {
		get {
			if (_jsonProperty == null) {
				_jsonProperty = JsonMapper.ToObject(property);
			}
			return _jsonProperty;
		}
	}


	private JsonData _jsoninfoproperty;
	public JsonData JsonInfoProperty {
		get {
			if (_jsoninfoproperty == null) {
				_jsoninfoproperty = JsonMapper.ToObject(infoproperty);
			}
			return _jsoninfoproperty;
		}
	}

	private string _info = string.Empty;

	public string Info {
		get {
			if (string.IsNullOrEmpty(_info) && !string.IsNullOrEmpty(infoproperty)) {

				_info = info;
				Base_equippet_skillInfo skillInfo = new Base_equippet_skillInfo(this.JsonInfoProperty, 1);
				List<Base_equippet_skillInfoData> values = skillInfo.ListData;
				for(int i = 0;i < values.Count;i++)
				{
					_info = _info.Replace("#vd_"+i+"#","<color=#28A629>"+values[i].ToStringData()+"</color>");
				}
			}
			return _info;
		}
	}

}
