/// <summary>
/// Interface with settable name, quality, info and picture URL members.
/// </summary>
public interface styleCell
{
    string name { set; get; }
    int quality { set; get; }
    string info { set; get; }
    string urlPic { set; get; }
}
