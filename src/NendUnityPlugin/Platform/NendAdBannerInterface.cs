/*
 * Platform bridge for banners: creation takes a parameter string, every other call names the
 * target game object, and layout also takes parameters.
 */
namespace NendUnityPlugin.Platform
{
    internal interface NendAdBannerInterface
    {

        void TryCreateBanner(string paramString);

        void ShowBanner(string gameObject);

        void HideBanner(string gameObject);

        void ResumeBanner(string gameObject);

        void PauseBanner(string gameObject);

        void DestroyBanner(string gameObject);

        void LayoutBanner(string gameObject, string paramString);

    }
}
