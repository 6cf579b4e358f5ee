using System.Collections.Generic;

/// <summary>
/// Two-way table between network asset keys ("bundle|asset" or a Resources path) and the short ids
/// the RPCs carry instead of the strings. A key gets the next id the first time it is sent.
/// </summary>
public class PhotonNetStringID
{
	private static PhotonNetStringID instance;

	public static PhotonNetStringID I
	{
		get
		{
			if (instance == null)
			{
				instance = new PhotonNetStringID();
			}
			return instance;
		}
	}

	private readonly Dictionary<string, short> ids = new Dictionary<string, short>();
	private readonly List<string> keys = new List<string>();

	/// <summary>
	/// The id of key, registering it when it is new.
	/// </summary>
	public short GetKey(string key)
	{
		short id;
		if (!ids.TryGetValue(key, out id))
		{
			id = (short)keys.Count;
			keys.Add(key);
			ids.Add(key, id);
		}
		return id;
	}

	/// <summary>
	/// The key registered under id, or an empty string for an unknown id.
	/// </summary>
	public string GetKey(short id)
	{
		if (id < 0 || id >= keys.Count)
		{
			return string.Empty;
		}
		return keys[id];
	}
}
