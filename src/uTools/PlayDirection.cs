/*
 * Play direction with signed values: Reverse -1, Toggle 0, Forward 1.
 */
using UnityEngine;

namespace uTools
{
  public enum PlayDirection {
    Reverse = -1,
    Toggle = 0,
    Forward = 1,
  }
}
