/*
 * Event-system handler interface whose targets receive a single OnUnsealed call.
 */
using UnityEngine.EventSystems;

namespace Mirror.Handlers
{
  public interface IEnvelopeHandler : IEventSystemHandler
  {
    void OnUnsealed();
  }
}
