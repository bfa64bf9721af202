/*
 * Slides a small panel holding a random skill name and a random character face in and out,
 * toggling on each movePanel call. The skill list is loaded in Start, so movePanel must not run
 * before it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
    public class charaCutinMini : MonoBehaviour
    {
        private string lavel = "btlCutin/";

        /// <summary>
        /// Only the x components of these positions are passed to iTween.
        /// </summary>
        private Vector2 sPosPanel = new Vector2(-888f, -417f);
        private Vector2 ePosPanel = new Vector2(0, -417f);
        private Vector2 sPosWindow = new Vector2(-592f, -452f);
        private Vector2 ePosWindow = new Vector2(344f, -452f);

        private binaryLoad.LoadType loadType;
        public GameObject Panel;
        public GameObject Window;
        public GameObject Face;
        public Text text;

        public int No;

        private bool moved;
        private bool inPanel;

        private List<SkillDataSet> skill;
        private Sprite image;

        void Start()
        {
            skill = gameDatas.loadDataSetDynamic<SkillDataSet>();
        }

        public void movePanel()
        {

            // The second call hides the panel: it slides back to its start x in 0.1 s, and stoped
            // then halts both tweens.
            if (inPanel)
            {
                inPanel = false;
                iTween.MoveTo(Panel, iTween.Hash(
                    "x", sPosPanel.x,
                    "time", 0.1f,
                    "oncomplete", "stoped",
                    "oncompletetarget", this.gameObject,
                    "easeType", iTween.EaseType.easeOutExpo
                ));
                return;
            }

            string txt;
            // Random picks repeat until a non-null name turns up, so the list needs at least one
            // named skill or the loop never ends; an empty list throws on the index.
            do
            {
                txt = skill[Random.Range(0, skill.Count)].name;

            } while (txt == null);

            text.text = txt;

            // Integer Random.Range excludes its upper bound, so faces 00 to 13 are picked, for
            // example "btlCutin/BtlCutinSmall_07".
            string face = lavel + string.Format("BtlCutinSmall_{0:D2}", Random.Range(0, 14));
            Face.GetComponent<Image>().sprite = binaryLoad.loadPng2Sprite(face, 0.5f,0.5f,this.loadType);


            inPanel = true;

            // Shows the panel over 0.2 s with no completion callback.
            iTween.MoveTo(Panel, iTween.Hash(
                "x", ePosPanel.x,
                "time", 0.2f,
                "easeType", iTween.EaseType.linear
            ));
        }

        private void moveWindow()
        {

            iTween.MoveTo(Window, iTween.Hash(
                "x", ePosWindow.x,
                "time", 0.5f,
                "oncomplete", "stoped",
                "oncompletetarget", this.gameObject,
                "easeType", iTween.EaseType.easeOutExpo
            ));
        }

        private void stoped()
        {
            iTween.Stop(Window);
            iTween.Stop(Panel);
        }

        void Update()
        {
            if (moved && Input.GetMouseButtonDown(0))
            {
                moved = false;
            }
        }
    }
}
