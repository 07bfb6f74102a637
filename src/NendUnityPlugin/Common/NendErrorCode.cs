/*
 * Five error codes for size problems, response type, request and download failures.
 */
namespace NendUnityPlugin.Common
{
    public enum NendErrorCode
    {
        AD_SIZE_TOO_LARGE, INVALID_RESPONSE_TYPE, FAILED_AD_REQUEST, FAILED_AD_DOWNLOAD, AD_SIZE_DIFFERENCES
    }
}
