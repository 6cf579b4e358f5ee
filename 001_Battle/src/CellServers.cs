/*
 * Groups CellServer rows in one array set through the Unity Inspector.
 */
using UnityEngine;

public class CellServers : MonoBehaviour
{
    [SerializeField]
    public CellServer[] cell;

}
