/*
 * Pairs a numeric display target with its tip text.
 */
using LitJson;
using UnityEngine;

public class FSTitleVo : MonoBehaviour
{
    public int num;      //显示对象
    public string tip;  //对应tip   
}
