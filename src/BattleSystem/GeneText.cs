/*
 * Shows a line of text and restarts its animation; calling play with no argument picks one of six
 * gameplay tips at random.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem {
    public class GeneText : MonoBehaviour {
        private string animPattern = "textAnim";
        public void Start() {
        }
        public void play(string txt = "") {
            if (txt == string.Empty) {
                // Random.Range with int arguments excludes the upper bound, so the roll is 0 to 5
                // and every case sets txt. A non-empty string from the caller is shown unchanged.
                switch (UnityEngine.Random.Range(0, 6)) {
                    case 0:
                        txt = "Select a skill to use it. Using a skill will consume MP, and render that skill unavailable for a number of turns equal to the skill's recast time.";
                        break;
                    case 1:
                        txt = "Restores the target's HP. Will revive an unconscious character, so long as they have RP remaining.";
                        break;
                    case 2:
                        txt = "When the Limit Gauge reaches 100, you will gain 1 LP (Limit Point). You can have up to 3 LP total.";
                        break;
                    case 3:
                        txt = "After a skill is used, it will be unavailable until its recast time is completed.";
                        break;
                    case 4:
                        txt = "The distance between an attacker and a defender impacts the amount of damage that is dealt.";
                        break;
                    case 5:
                        txt = "When a standard attack is used against a group of enemies, the attack will target the enemy with the lowest HP.";
                        break;
                }
            }
            GetComponent<Text>().text = txt;
            // Playing textAnim on layer 0 at normalized time 0 restarts the animation from its
            // beginning even if it is already playing, so each call replays it.
            GetComponent<Animator>().Play(animPattern, 0, 0f);
        }

        public void clear() {
        }

        public void stop() {
        }
    } // クラス宣言
} // namespace宣言
