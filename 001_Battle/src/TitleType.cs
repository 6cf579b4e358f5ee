public enum TitleType
{
    NORMAL, //普通称号
    SPECIAL, //特殊称号
    FLOWER, //玫瑰称号
}
