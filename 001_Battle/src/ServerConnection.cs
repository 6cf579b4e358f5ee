/// <summary>
/// Three server connection kinds: master, game and name servers.
/// </summary>
public enum ServerConnection
{
    MasterServer,
    GameServer,
    NameServer
}
