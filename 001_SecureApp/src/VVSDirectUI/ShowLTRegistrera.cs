/*
 * Declares ShowLTRegistrera, a delegate type for a callback that takes no arguments and returns
 * nothing.
 */
namespace VVSDirectUI
{
    public delegate void ShowLTRegistrera();
}
