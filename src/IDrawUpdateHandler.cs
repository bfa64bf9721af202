/*
 * Event-system handler contract with one parameterless draw-update callback.
 */
using UnityEngine.EventSystems;
public interface IDrawUpdateHandler : IEventSystemHandler
{
    void OnDrawUpdate();
}
