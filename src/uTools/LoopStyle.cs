/*
 * Playback repeat modes: play once, loop, or ping-pong back and forth.
 */
using UnityEngine;

namespace uTools
{
  public enum LoopStyle {
    Once,
    Loop,
    PingPong,
  }
}
