/*
 * Builds a layout description and returns it as a string.
 */
namespace NendUnityPlugin.Layout
{
    public interface NendAdLayoutBuilder
    {

        string Build();

    }
}
