/*
 * Slides one battle info panel on screen and back off with iTween, scaling the timings by the main
 * menu's wait factor. A caller first runs setInit to choose which entry of panels to move, with
 * its delays and directions, and then calls inMove. The in tween's completion callback starts
 * outMove, and the out tween's callback restores the panel and raises push, so one inMove call
 * drives the whole in-and-out cycle. stage records the phase: 1 while sliding in, 2 while sliding
 * out and 0 when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;//リスト使うよー
using DG.Tweening;

namespace BattleSystem
{
    //初期値・パネル設定
    public class InfoPanels : MonoBehaviour
    {
        /// <summary>
        /// Index into panels of the single panel this component animates; every move reads
        /// panels[elm].
        /// </summary>
        private int elm;			    //パネルの番号
        private float inDelay;		    //イン
        private float outDelay;		    //アウトディレイ
        private int inPattern;		    //インモーション
        private int outPattern;		    //アウトモーション
        private int stage;              //状態
        /// <summary>
        /// Set false by setInit and true by outMoveEnd, so a caller can poll it to learn that the
        /// in-and-out cycle has finished.
        /// </summary>
        public bool push;			    //次へ
        private Hashtable Hash;
        public List<GameObject> panels = new List<GameObject>(); 	//敵パネルを入れておくリストよー おーぷん

        private mainmenu mm;
        private CoreSystem.SoundManager5 sounds;

        // Use this for initialization
        void Awake () {
            mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
        }

        //SEを使用とき
        void Start()
        {
            sounds = CoreSystem.SoundManager5.Instance;
        }

        // Update is called once per frame
        public void Update () {
        }

        public void setInit( int i, float inDe, float outDe, int inPa, int outPa ){
            elm = i;
            inDelay = inDe;
            outDelay = outDe;
            inPattern = inPa;
            outPattern = outPa;
            push = false;
            // setInit may be called before Start has run, so the sound manager is also fetched
            // here for inMove to use.
            if( sounds == null )
            {
                sounds = CoreSystem.SoundManager5.Instance;
            }
        }

        public void inMove( int i )
        {
            stage = 1;
            Hash = new Hashtable();
            // Patterns 0 to 3 pick where the panel starts: right, left, above or below. Any other
            // value adds no position key.
            switch(inPattern){
                case 0:
                    Hash.Add("x", 9f);
                    break;
                case 1:
                    Hash.Add("x", -9f);
                    break;
                case 2:
                    Hash.Add("y", 5f);
                    break;
                case 3:
                    Hash.Add("y", -5f);
                    break;
            }
            // With a wait factor of 1 the slide lasts .25 + .25 = 0.5 s; the fixed .25 keeps the
            // time above zero when the factor is 0.
            Hash.Add("time", ( .25f * mm.waitTimePar() ) + .25f );
            Hash.Add("delay", ( inDelay * mm.waitTimePar() ) );
            Hash.Add("easeType", iTween.EaseType.linear);
            // iTween calls inMoveEnd on this GameObject when the tween finishes, and inMoveEnd
            // chains straight into outMove.
            Hash.Add("oncomplete", "inMoveEnd" );
            Hash.Add("oncompletetarget", this.gameObject );

            // MoveFrom slides the panel from the offset set above back to where it currently
            // stands.
            iTween.MoveFrom( panels[elm], Hash );
            panels[elm].GetComponent<SpriteRenderer>().enabled = true;
            // i is used only to choose the sound effect: 6 selects the escape-run clip, and any
            // other value selects the stage-start clip.
            if (i == 6)
            {
                sounds.PlaySound(string.Empty, "se/SE0774_enemyEscapeRun", 0);
            }
            else
            {
                sounds.PlaySound(string.Empty, "se/SE0855_stagestart", 0);
            }
        }

        public void outMove( int i )
        {
            stage = 2;
            Hash = new Hashtable();
            switch(outPattern){
                case 0:
                    Hash.Add("x", 9f);
                    break;
                case 1:
                    Hash.Add("x", -9f);
                    break;
                case 2:
                    Hash.Add("y", 5f);
                    break;
                case 3:
                    Hash.Add("y", -5f);
                    break;
            }
            // The out slide doubles the scaled base of the in slide, giving .5 + .25 = 0.75 s at a
            // wait factor of 1.
            Hash.Add("time", ( .5f * mm.waitTimePar() ) + .25f );
            Hash.Add("delay", ( outDelay * mm.waitTimePar() ) );
            Hash.Add("easeType", iTween.EaseType.linear);
            Hash.Add("oncomplete", "outMoveEnd" );
            Hash.Add("oncompletetarget", this.gameObject );

            iTween.MoveTo( panels[elm], Hash );
            // The fade to transparent runs alongside the move over a fixed 0.5 s, and its outDelay
            // is not scaled by the wait factor.
            iTween.ColorTo(panels[elm], iTween.Hash("color", new Color(1f, 1f, 1f, 0), "time", 0.5f, "delay", outDelay));
        }

        void inMoveEnd(){
            outMove(-1);
        }
        void outMoveEnd(){
            // Puts the panel back at the world origin, hidden, with the colour tween stopped and
            // full opacity restored, so the next inMove starts from a clean state.
            panels[elm].transform.position = new Vector3( 0, 0, 0 );
            panels[elm].GetComponent<SpriteRenderer>().enabled = false;
            iTween.Stop(panels[elm], "color");
            panels[elm].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            push = true;
            stage = 0;
        }

    }
}
