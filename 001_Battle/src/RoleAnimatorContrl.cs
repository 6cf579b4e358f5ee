/*
 * Passes calls on to the assigned role; only LongPresssEnd acts, and both shake methods do
 * nothing.
 */
using Battle;
using UnityEngine;

public class RoleAnimatorContrl : MonoBehaviour
{
    public RoleBase _baseRole;

    public void LongPresssEnd()
    {
        if ((bool)_baseRole)
        {
            (_baseRole as MainRole).LongPressEnd();
        }
    }

    public void ScreenShakeBoss(float shakeTime)
    {
        if ((bool)_baseRole)
        {
        }
    }

    public void ScreenShake(float shakeTime)
    {
    }
}
