/*
 * Keeps a list of layer view-objects and hands each one, together with the two shared effect
 * prefabs, to the layer cell at the same index.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 通天塔层数
/// </summary>
public class TowerLayerView : MonoBehaviour
{
    [SerializeField]
    private TowerCellLayer[] layerCells;

    [SerializeField]
    private GameObject fxRes;
    [SerializeField]
    private GameObject fxFireRes;

    List<TowerCellLayerVO> listVo;
    // Use this for initialization
    void Start()
    {

    }

    public void setData(List<TowerCellLayerVO> _listVo)
    {
        listVo = _listVo;
        updataUI();
    }
    void updataUI()
    {
        if (listVo == null)
        {
            return;
        }

        // The loop runs over the data list, not the cell array, so a list longer than layerCells
        // throws, and cells beyond the list length keep whatever they showed before.
        for (int i = 0; i < listVo.Count; i++)
        {
            layerCells[i].setData(listVo[i],fxRes, fxFireRes);
        }
    }
}
