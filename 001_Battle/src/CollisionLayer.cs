/// <summary>
/// Physics layers tested by the collision scripts; the member name is the layer name given to
/// LayerMask.NameToLayer.
/// </summary>
public enum CollisionLayer
{
	Enemy,
}
