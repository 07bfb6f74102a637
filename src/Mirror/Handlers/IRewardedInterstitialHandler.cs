/*
 * Event-system handler interface with callbacks for a video beginning and stopping.
 */
namespace Mirror.Handlers
{
  using UnityEngine.EventSystems;

  public interface IRewardedInterstitialHandler : IEventSystemHandler
  {
    void OnVideoBegan();
    void OnVideoStopped();
  }
}
