/*
 * Row type with a single integer count property.
 */
using SimpleSQL;
public class Base_count
{
    public Base_count()
    {
    }
    public int count { get; set; }
}
