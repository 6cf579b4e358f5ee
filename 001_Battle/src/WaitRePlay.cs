/*
 * Replays the base sequence on every enable; finishing only stops its timer, so the object stays
 * shown.
 */
using UnityEngine;

public class WaitRePlay : WaitPlay
{
    void Start()
    {

    }
    void OnEnable()
    {
        Reset();
    }
    protected override void Close()
    {
        m_bRun = false;
    }
}
