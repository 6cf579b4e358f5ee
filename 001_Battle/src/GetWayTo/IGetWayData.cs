/*
 * Data with a read-only wid and a readable, writable quick_get string.
 */
namespace GetWayTo
{
    public interface IGetWayData
    {
        string wid { get; }
        string quick_get { set; get; }
    }
}
