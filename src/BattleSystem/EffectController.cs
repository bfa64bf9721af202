/*
 * Plays battle particle effects for mm. Set chooses effectID, and showAllRoundEffect then
 * instantiates that effect far off at x 5000. While that instance exists, a left click or Submit
 * in Update destroys it and sets mm.clickSkip. effectViewTest instead plays a sound for some ids
 * and places particles[id] near the origin without enabling that skip.
 */
using UnityEngine;
using Talmevia.uGUI;
using CoreSystem;
using System.Collections.Generic;

namespace BattleSystem {
    /// <summary>
    /// エフェクト全般の制御用クラス
    /// </summary>
    public class EffectController : MonoBehaviour {
        public List<GameObject> particles;

        /// <summary>
        /// This is assigned in Start, so effectViewTest depends on Start having run first.
        /// </summary>
        private SoundManager5 sounds;

        public int effectID;

        public ComboBox combox;

        private bool moved;

        public mainmenu mm;

        public GameObject particle;

        public void Start() {
            sounds = SoundManager5.Instance;
        }

        public void Update() {
            if (moved) {
                if (Input.GetMouseButtonDown(0) || Input.GetButtonDown("Submit")) {
                    moved = false;
                    mm.clickSkip = true;
                    Destroy(particle);
                }
            }
        }

        /// <summary>
        /// At effectLevel 2 the id argument is ignored and the skill type picks the effect: types
        /// 0–1 give 2, 2–3 give 65, 4–5 give 64. Any other type keeps the previous effectID.
        /// </summary>
        public void Set(int id) {
            if (mm.effectLevel == 2) {
                switch (mm.bc.attSkill.type) {
                    case 0:
                    case 1:
                        effectID = 2;
                        break;
                    case 2:
                    case 3:
                        effectID = 65;
                        break;
                    case 4:
                    case 5:
                        effectID = 64;
                        break;
                }
            } else {
                effectID = id;
            }
        }

        public void showAllRoundEffect() {
            // Above level 2 nothing is created and moved stays false, so Update does nothing.
            if (mm.effectLevel <= 2) {
                particle = Instantiate(particles[effectID]);
                particle.transform.position = new Vector3(5000f, 0f, -8f);
                moved = true;
            }
        }

        public void effectViewTest(int id) {
            switch (id) {
                case 64:
                    sounds.PlaySound(string.Empty, "se/SE0335_light.magic01", 0f);
                    break;
                case 83:
                    sounds.PlaySound(string.Empty, "se/SE0342_light.magic08", 0f);
                    break;
                case 93:
                    sounds.PlaySound(string.Empty, "se/SE0380_healingmagic.03", 0f);
                    break;
            }
            particle = Instantiate(particles[id]);
            particle.transform.position = new Vector3(0f, 0f, -3f);
        }
    }
}
