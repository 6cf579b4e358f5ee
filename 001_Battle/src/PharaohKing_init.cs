/*
 * Holds two flags that PharaohKing polls: init starts the boss reveal, remove destroys the intro.
 */
using UnityEngine;

public class PharaohKing_init : MonoBehaviour
{
    [HideInInspector]
    public bool init;

    [HideInInspector]
    public bool remove;

    public void Init()
    {
        init = true;
    }

    public void Remove()
    {
        remove = true;
    }
}
