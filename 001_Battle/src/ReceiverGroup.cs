
/// <summary>
/// This enumeration tells which group of players will receive a raised event.
/// </summary>
public enum ReceiverGroup : byte
{
    /// <summary>
    /// Default value: Indicates that all other players should receive the event.
    /// </summary>
    Others = 0,

    /// <summary>
    /// Value 1: All clients in the same room (including this one, which is the sender).
    /// </summary>
    All = 1,

    /// <summary>
    /// Value 2: Only send to MasterClient.
    /// </summary>
    MasterClient = 2
}
