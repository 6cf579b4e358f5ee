/// <summary>
/// Battle tactics of a hero (战斗战术系统); carried by its fight data and handed on with the buffs
/// of a hit. It holds no settings yet.
/// </summary>
public class Roletactics
{
}
