/*
 * Shows the current attacker's skill-name panel. movePanel slides the panel in from the left while
 * fading it in, and a second call, or off = true, snaps it back hidden. The face comes from the
 * party member in the current command's attack slot, and one of the skill's first two voice lines
 * may play. Start must run first, because it finds the menu, the controllers and the sound manager
 * and leaves the panel hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace BattleSystem
{
    public class charaCutinMini2 : MonoBehaviour
    {

        private binaryLoad.LoadType loadType = binaryLoad.LoadType.Auto;
        private string lavel = "btlCutin/";

        private Vector3 sPosPanel = new Vector3(-560f, -132f, 614f);
        private Vector3 ePosPanel = new Vector3(-344f, -132f, 614f);

        public Image window;
        public Text text;
        public int No;

        private bool moved;
        public bool inPanel;

        private List<SkillDataSet> skill;
        private Sprite image;

        private MobController  mc;
        private PlayerController pc;
        private mainmenu mm;
        private SoundManager5 sounds;

        void Start()
        {
            skill = gameDatas.loadDataSetDynamic<SkillDataSet>();

            mc = GameObject.Find("MobController").GetComponent<MobController>();
            pc = GameObject.Find("PlayerController").GetComponent<PlayerController>();
            mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
            sounds = SoundManager5.Instance;

            // Starts transparent and disabled, so nothing shows until movePanel.
            GetComponent<Image>().color = new Color(1, 1, 1, 0f);
            window.color = new Color(1, 1, 1, 0f);
            text.color = new Color(1, 1, 1, 0f);


            GetComponent<Image>().enabled = false;
            window.enabled = false;
            text.enabled = false;
        }

        public void movePanel(bool off = false)
        {

            // The hide path uses a 0.01 s move back plus alpha 0 and disabled graphics, so the
            // panel vanishes at once.
            if (inPanel || off)
            {
                inPanel = false;
                iTween.MoveTo(this.gameObject, iTween.Hash(
                    "x", sPosPanel.x,
                    "time", 0.01f,
                    "oncomplete", "stoped",
                    "oncompletetarget", this.gameObject,
                    "easeType", iTween.EaseType.linear
                ));
                GetComponent<Image>().color = new Color(1, 1, 1, 0f);
                window.color = new Color(1, 1, 1, 0f);
                text.color = new Color(1, 1, 1, 0f);


                GetComponent<Image>().enabled = false;
                window.enabled = false;
                text.enabled = false;
                return;
            }

            // Placing the panel at the start before tweening makes every show slide in from the
            // same spot.
            this.transform.position = sPosPanel;

            // The attacking party slot gives the member id, which names the face; for example, id
            // 5 loads "btlCutin/BtlCutinSmall_05".
            int aid = mm.pl.member[mm.bc.cmdInputNow.attackNo];
            string face = lavel + string.Format("BtlCutinSmall_{0:D2}", aid);

            // Effect level 2 and above hides the face image, while the window and text still show.
            if (mm.effectLevel < 2)
            {
                GetComponent<Image>().sprite = binaryLoad.loadPng2Sprite(face, 0.5f, 0.5f, this.loadType);

                GetComponent<Image>().color = new Color(1, 1, 1, 0f);
                GetComponent<Image>().enabled = true;
            }
            else
                GetComponent<Image>().enabled = false;

            window.color = new Color(1, 1, 1, 0f);
            window.enabled = true;
            text.text = mm.bc.attSkill.name;
            text.color = new Color(1, 1, 1, 0f);
            text.enabled = true;
            // Names longer than 20 characters get font size 30; shorter ones get 46.
            text.fontSize = (text.text.Length > 20) ? 30 : 46;

            inPanel = true;

            iTween.MoveTo(this.gameObject, iTween.Hash(
                "x", ePosPanel.x,
                "time", 0.2f * mm.waitTimePar(),
                "easeType", iTween.EaseType.linear
            ));

            // Sends values from 0 to 1 to FadeOut over the same time as the slide, so the alpha
            // rises as the panel moves in.
            iTween.ValueTo(this.gameObject, iTween.Hash(
                "from", 0.0f,
                "to", 1f,
                "time", 0.2f * mm.waitTimePar(),
                "onupdate", "FadeOut"
            ));

            // The voice is muted when a boost entry leads a damage list. If only one list has
            // entries, its first entry is checked; if both do, a boost at the front of either one
            // mutes it.
            bool voiceless = false;
            if (mc.damageList2.member.Count == 0 && pc.damageList.member.Count > 0 && pc.damageList.member[0].boost)
                voiceless = true;

            if (pc.damageList.member.Count == 0 && mc.damageList2.member.Count > 0 && mc.damageList2.member[0].boost)
                voiceless = true;

            if (pc.damageList.member.Count > 0 && mc.damageList2.member.Count > 0)
            {
                if (mc.damageList2.member[0].boost || pc.damageList.member[0].boost)
                    voiceless = true;
            }

            // Effect level 3 and above also mutes the voice.
            if (voiceless || mm.effectLevel >= 3)
                return;

            // At least two voice entries are needed. Random.Range(0, 2) yields 0 or 1, so each of
            // the first two voices is chosen half the time.
            if (mm.bc.attSkill.voice.Count <= 1)
                return;
            string vo = string.Empty;
            vo = Random.Range(0, 2) != 0 ? mm.bc.attSkill.voice[1] : mm.bc.attSkill.voice[0];

            // Null or empty entries play nothing; the clip path is prefixed with "voice/".
            if (vo != null && vo != string.Empty)
                sounds.PlaySound(string.Empty, "voice/" + vo, 0);
        }

        /// <summary>
        /// Receives each ValueTo step and applies it as the alpha of the face, window and text;
        /// here the value rises from 0 to 1.
        /// </summary>
        void FadeOut(float val)
        {
            GetComponent<Image>().color = new Color(1, 1, 1, val);
            window.color = new Color(1, 1, 1, val);
            text.color = new Color(1, 1, 1, val);
        }

        private void stoped()
        {
            iTween.Stop(this.gameObject);

        }
    }
}
