/*
 * Two measurement units, DIP and PX, for layout values.
 */
namespace NendUnityPlugin.Layout
{
    public enum ComplexUnit
    {
        DIP, PX
    }
}
