using LitJson;
using System.Globalization;


/// <summary>
/// Refresh roll bounds are stored as text and parsed to float on every read.
/// </summary>
public class Base_equippet_refresh  {

	public string property { get; set; }
	public string min { get; set; }
	public string max { get; set; }
	public int rate { get; set; }

	public float minFloat {
		get {
			// float.Parse uses the invariant culture and throws on null or non-numeric text.
			return float.Parse(min, CultureInfo.InvariantCulture);
		}
	}

	public float maxFloat {
		get {
			return float.Parse(max, CultureInfo.InvariantCulture);
		}
	}

}
