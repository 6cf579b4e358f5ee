/*
 * Picks which part a button color applies to: text, background or all.
 */
namespace Ixverix.Engine
{
    public enum ButtonColorMode
    {
        Text = 0,
        Background = 1,
        All = 2
    }
}
