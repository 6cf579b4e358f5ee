/*
 * Wraps one quality effect. setData with a real quality instantiates the res prefab under this
 * object on first use, while -1 only hides an existing effect and creates nothing.
 */
using UnityEngine;

public class CardSetQualityCont_TW : MonoBehaviour
{
    [SerializeField]
    private GameObject res;
    private CardSetQualityTW quality;
    // Use this for initialization
    void Start()
    {
    }
    public void setData(int _quality = -1)
    {
        if (_quality != -1)
        {
            if (quality == null)
            {
                GameObject _res = Instantiate(res);
                _res.transform.SetParent(transform, false);
                quality = _res.GetComponent<CardSetQualityTW>();
            }
        }
        if (quality)
        {
            quality.setData(_quality);
        }
    }
}
