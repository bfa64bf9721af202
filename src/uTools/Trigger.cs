/*
 * Pointer events that can trigger behaviour: enter, down, click, up, exit.
 */
using UnityEngine;

namespace uTools {
  public enum Trigger {
    OnPointerEnter,
    OnPointerDown,
    OnPointerClick,
    OnPointerUp,
    OnPointerExit,
  }
}
