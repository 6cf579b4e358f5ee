/*
 * Holds what is needed to start one role: pet id, pet flags and an asset bundle with its key. The
 * key joins bundle and key with "|".
 */
using DB;

public class RoleStartData
{
    public int pid;
    public bool isPet;
    public string assetBundle;
    public string abKey;
    public bool hasPetData;

    string _key;
    public string key
    {
        get
        {
            // The key is built on first read and cached. For bundle "a" and key "b" it is "a|b",
            // and later changes to either field do not update it.
            if (string.IsNullOrEmpty(_key))
            {
                _key = GetKey(assetBundle, abKey);
            }
            return _key;
        }
    }

    public static string GetKey(string assetBundle, string abKey)
    {
        return assetBundle + "|" + abKey;
    }
}
