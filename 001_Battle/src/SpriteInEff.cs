/*
 * Keeps a child sprite facing the same way as its nearest EffectController ancestor. Awake records
 * the starting Y rotation and x scale. Update finds the controller when none is stored, and calls
 * ResetDirection only when the controller's local Y angle changes between zero and non-zero.
 */
using UnityEngine;
using M.Effect;

/// <summary>
/// 效果节点上挂SpriteInEff，可以自动检测父节点EffectController的朝向改变当前节点的朝向
/// </summary>
public class SpriteInEff : MonoBehaviour
{
    private EffectController parent;
    private float rotationY;
    private float scaleX;
    private Transform tf;
    private bool turn;

    private void Awake()
    {
        tf = transform;
        this.rotationY = this.tf.localEulerAngles.y;
        this.scaleX = tf.localScale.x;
        this.turn = false;
    }

    void Update()
    {
        if (this.parent == null)
        {
            this.parent = this.GetComponentInParent<EffectController>();
        }

        if (this.parent == null)
        {
            return;
        }
        
        bool turn = this.parent.transform.localEulerAngles.y != 0;
        if (this.turn == turn)
        {
            return;
        }
        this.turn = turn;

        ResetDirection(this.turn);
    }

    public void ResetDirection(bool turn)
    {
        // Turned means the stored Y rotation minus 180 and the stored x scale negated, so
        // rotationY 30 and scaleX 1 become -150 and -1; not turned puts both stored values back.
        if (turn)
        {
            Vector3 v = this.tf.localEulerAngles;
            v.y = this.rotationY - 180;
            this.tf.localEulerAngles = v;
            v = tf.localScale;
            v.x = this.scaleX * -1;
            this.tf.localScale = v;
        }
        else
        {
            Vector3 v = this.tf.localEulerAngles;
            v.y = this.rotationY;
            this.tf.localEulerAngles = v;
            v = tf.localScale;
            v.x = this.scaleX;
            this.tf.localScale = v;
        }
    }
}
