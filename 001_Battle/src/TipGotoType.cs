public enum TipGotoType
{
    GulfTreasure, //海湾宝藏
    Flower999, //999玫瑰
    PowerGoto = GulfTreasure,
}
