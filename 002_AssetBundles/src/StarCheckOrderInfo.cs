/// <summary>
/// Order-check payload holding an order id and a status, which SDKConnector serializes to JSON for
/// the plugin.
/// </summary>
public class StarCheckOrderInfo
{

    public string cporderid = string.Empty;
    public string status;

    public StarCheckOrderInfo()
    {
    }

}
