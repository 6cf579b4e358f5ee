public enum TipModuleDialogType
{
    LEFTDOWN,//左下
    UP,//上
}
