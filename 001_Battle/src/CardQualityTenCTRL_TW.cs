/*
 * Holds one quality-effect container per reward slot; hildAll resets every slot, and setData shows
 * the effect at one slot index.
 */
using UnityEngine;

public class CardQualityTenCTRL_TW : MonoBehaviour
{
    [SerializeField]
    private CardSetQualityCont_TW[] cells;

    // Use this for initialization
    void Start()
    {

    }
    public void hildAll()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].setData();
        }

    }
    public void setData(int _index, int _quality)
    {
        cells[_index].setData(_quality);

    }
}
