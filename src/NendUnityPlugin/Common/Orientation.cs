/*
 * Layout orientation: horizontal, vertical, or left unspecified.
 */
namespace NendUnityPlugin.Common
{
    public enum Orientation
    {
        HORIZONTAL, VERTICAL, UNSPECIFIED
    }
}
