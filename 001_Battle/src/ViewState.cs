public enum ViewState
{
    Show, //显示
    Hide, //不显示
    ToggleIn,
    ToggleOut,
}
