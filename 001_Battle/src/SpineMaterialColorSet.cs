/*
 * Tints every Spine skeleton found under this object with color on each frame, and finds the
 * skeletons again on enable and when direct children change.
 */
using Spine.Unity;
using UnityEngine;

//SpineMaterialColorSet
[ExecuteInEditMode]
public class SpineMaterialColorSet : MonoBehaviour
{
    public ISkeletonAnimation[] skeletonAnimation = null;
    public Color                color             = Color.white;

    private void OnEnable()
    {
        skeletonAnimation = GetComponentsInChildren<ISkeletonAnimation>();
    }

    /// <summary>
    /// ExecuteInEditMode makes this also run in the editor, so changes to color show without
    /// entering Play mode.
    /// </summary>
    private void Update()
    {
        for (int i = 0; i < skeletonAnimation.Length; i++)
        {
            skeletonAnimation[i].Skeleton.SetColor(color);
        }
    }

    void OnTransformChildrenChanged()
    {
        skeletonAnimation = GetComponentsInChildren<ISkeletonAnimation>();
    }
}
