/// <summary>
/// Byte-sized bit flags; GameAndActor equals Game | Actor, value 3.
/// </summary>
[System.Flags]
public enum PropertyTypeFlag : byte
{
    None = 0,
    Game = 1,
    Actor = 2,
    GameAndActor = 3
}
