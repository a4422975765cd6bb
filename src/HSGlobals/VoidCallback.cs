/*
 * Names a callback that takes no arguments and returns nothing.
 */
namespace HSGlobals
{
    public delegate void VoidCallback();
}
