/// <summary>
/// Two layout directions, horizontal or vertical.
/// </summary>
public enum TypeLayout
{
    Horizontal,
    Vertical
}
