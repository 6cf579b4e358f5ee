/// <summary>
/// Holds constants for the socket server host, port, game id and SDK type.
/// </summary>
public class Config
{
    // 原来的测试服
    public const string socketserver = "203.0.113.10";
    public const int socketport = 9020;

    public const string socketgameid = "1001";

    // sdk类型 0:内部
    public const int sdk = 0;
}
