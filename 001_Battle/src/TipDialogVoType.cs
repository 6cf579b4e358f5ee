public enum TipDialogVoType
{
    NORMAL,//原始提示
    RICH,  //富文本提示
}
