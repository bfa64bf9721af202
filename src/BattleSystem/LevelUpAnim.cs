/*
 * Bobs this object with a looping upward iTween move once AnimStart is called. Update later resets
 * the scale to 1, once, after the battle result view reports viewEnd. Start looks up the result
 * panel that Update polls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BattleSystem
{
    public class LevelUpAnim : MonoBehaviour
    {

        private mainmenu mm;
        private BattleResult br;
        public int M;
        private bool startMark = false;

        private Vector3 vec;
        // Use this for initialization
        void Start()
        {
            mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
            br = GameObject.Find("resultBG").GetComponent<BattleResult>();
            vec = transform.position;
        }

        // Update is called once per frame
        void Update()
        {
            // startMark limits the scale reset to once per AnimStart call; the looping move keeps
            // running.
            if (br.viewEnd && startMark)
            {
                transform.localScale = new Vector3(1, 1, 1);
                startMark = false;
            }
        }

        public void AnimStart()
        {
            startMark = true;
            iTween.MoveBy(gameObject, iTween.Hash("y", 15, "time", .75f, "easeType", iTween.EaseType.easeOutExpo, "looptype", iTween.LoopType.loop));
        }
    }
}
