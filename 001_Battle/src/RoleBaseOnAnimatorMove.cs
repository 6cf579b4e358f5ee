/*
 * Relays Unity's OnAnimatorMove callback from the animator's object to the owning RoleBase,
 * registering itself on that role and resetting its local pose when it sits on a child object.
 */
using UnityEngine;

public class RoleBaseOnAnimatorMove : MonoBehaviour
{
  public RoleBase roleBase;

  private void Start()
  {
    if (this.roleBase == null)
      this.roleBase = this.GetComponentInParent<RoleBase>();
    if (!(this.roleBase != null))
      return;
    this.roleBase.roleBaseOnAnimatorMove = this;
    if (!(this.roleBase.gameObject != this.gameObject))
      return;
    this.transform.localPosition = Vector3.zero;
    this.transform.localRotation = Quaternion.identity;
  }

  protected void OnAnimatorMove()
  {
    if (this.roleBase == null)
      return;
    this.roleBase.IOnAnimatorMove();
  }
}
