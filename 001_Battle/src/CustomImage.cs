/*
 * A UI Image subclass whose Awake override only calls the base Awake.
 */
using UnityEngine.UI;

public class CustomImage : Image
{
    protected override void Awake()
    {
        base.Awake();
    }
}
