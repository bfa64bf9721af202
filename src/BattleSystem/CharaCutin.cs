/*
 * Plays a full-screen character cut-in chosen by No. reset places the sprite at its start point
 * and loads its image, and onMove slides it to its end point. objCopy then spawns three growing,
 * fading clones while the sprite and its overlay fade out. When the main fade finishes, objDel
 * destroys the clones, stops the tweens and calls reset, so the object is ready for the next
 * cut-in. A left click while the cut-in is moving jumps straight to objDel and sets the menu's
 * clickSkip flag; most timings are scaled by mainmenu.waitTimePar().
 */
using System.Collections;
using UnityEngine;

namespace BattleSystem
{
    public class charaCutin : MonoBehaviour
    {
        /// <summary>
        /// Start and end positions for each cut-in number, rebuilt on every reset; both tables hold
        /// 15 entries, so No must be 0 to 14.
        /// </summary>
        private Vector3[] startPosition;
        private Vector3[] endPosition;
        private Vector3[] startScale;
        private Vector3[] endScale;
        private Vector3 vector;
        /// <summary>
        /// Resource path prefixes; init appends No as two digits, so No 3 loads "btlCutin/btlci03".
        /// </summary>
        private string lavel = "btlCutin/btlci";
        private string option = "btlCutin/opt";
        private binaryLoad.LoadType loadType;
        public int No;
        public GameObject opt;
        public GameObject copyObj;
        /// <summary>
        /// Clones made by objCopy, kept so objDel can stop and destroy them.
        /// </summary>
        private GameObject[] copied;
        private Hashtable imgMove;
        /// <summary>
        /// True from onMove until objDel; a click skips the cut-in only while it is set.
        /// </summary>
        private bool moved;
        private mainmenu mm;

        // Use this for initialization
        void Start()
        {
            // reset runs before mm is looked up, which works because reset only uses the
            // serialized references and never touches the menu.
            reset();
            mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();
        }

        public void Update()
        {
            // Any left press anywhere counts as a skip, since this polls the mouse instead of
            // using a UI event.
            if (moved && Input.GetMouseButtonDown(0))
            {
                moved = false;
                mm.clickSkip = true;
                onClickskip();
            }

        }

        //**************************************************
        //初期設定
        //	イメージをセットしてアルファ値を設定
        //**************************************************
        private void init()
        {
            string onBtc = lavel + string.Format("{0:D2}", No);
            GetComponent<SpriteRenderer>().sprite = binaryLoad.loadPng2Sprite(onBtc, 0.5f,0.5f,this.loadType);

            // Only cut-in 6 has an overlay, loaded with a "w" suffix ("btlCutin/opt06w"); every
            // other number clears the overlay sprite.
            if (No == 6)
            {
                string optBtc = option + string.Format("{0:D2}", No) + "w";
                opt.GetComponent<SpriteRenderer>().sprite = binaryLoad.loadPng2Sprite(optBtc, 0.5f,0.5f,this.loadType);

            }
            else
            {
                opt.GetComponent<SpriteRenderer>().sprite = null;
            }

            // Restores full opacity, because the previous run's fades leave both renderers at
            // alpha 0.
            GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
            opt.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 1);
            // The copy template shares the sprite but stays invisible until objCopy clones it and
            // raises the clones' alpha.
            copyObj.GetComponent<SpriteRenderer>().sprite = GetComponent<SpriteRenderer>().sprite;
            copyObj.GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);

            optionalMoving();
        }

        public void optionalMoving()
        {
            // Ten random local points with x and y in [0, 2) at z -1; the overlay loops through
            // them every 5 seconds until objDel stops it, and each reset draws a new path.
            Vector3[] path = {
                                 new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                                 new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                                 new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                                 new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                                 new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                                 new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                                 new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                    		     new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                    		     new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                             		     new Vector3(Random.Range( 0f, 2f),Random.Range( 0f, 2f),-1f),
                             };

            iTween.MoveTo(opt, iTween.Hash(
                "path", path,
                "time", 5,
                "isLocal", true,
                "looptype", iTween.LoopType.loop,
                "easeType", iTween.EaseType.linear
            ));
        }

        //********************************************
        //表示
        //********************************************

        public void onMove()
        {
            moved = true;

            // The slide takes 0.5 s times the menu's wait factor, and objCopy is called on this
            // object when it ends.
            imgMove = new Hashtable();
            imgMove.Add("position", endPosition[No]);
            imgMove.Add("time", 0.5f*mm.waitTimePar());

            imgMove.Add("oncomplete", "objCopy");
            imgMove.Add("oncompletetarget", this.gameObject);
            imgMove.Add("easeType", iTween.EaseType.easeOutExpo);

            iTween.MoveTo(this.gameObject, imgMove);

        }

        //********************************************
        //コピーオブジェクト
        //********************************************
        private void objCopy()
        {
            // Clones spawn at the same end point the sprite just reached, so they start exactly
            // over it.
            copyObj.transform.position = endPosition[No];
            copied = new GameObject[3];
            for (int i = 0; i < copied.Length; i++)
            {
                // Each clone i grows to 1.5 scale with staggered timing: clone 2 waits 0.7 and
                // grows over 0.9, both multiplied by the wait factor.
                copied[i] = Instantiate(copyObj) as GameObject;
                copied[i].GetComponent<SpriteRenderer>().sortingOrder = 5;
                copied[i].GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0.8f);

                iTween.ScaleTo(copied[i], iTween.Hash(
                    "x", 1.5f,
                    "y", 1.5f,
                    "time", (0.5 + 0.2 * i)*mm.waitTimePar(),
                    "delay", (0.5 + 0.1 * i)*mm.waitTimePar()
                    ));

                // The clone fades use the same stagger without the wait factor, so clone 0 fades
                // out over 0.5 s after a 0.5 s delay.
                iTween.FadeTo(copied[i], iTween.Hash(
                    "a", 0,
                    "time", 0.5 + 0.2 * i,
                    "delay", 0.5 + 0.1 * i,
                    "easeType", iTween.EaseType.easeOutExpo));
            }

            // This fade's oncomplete has no target, so iTween calls objDel on this object itself,
            // which ends the cut-in.
            iTween.FadeTo(this.gameObject, iTween.Hash(
                "a", 0,
                "time", 0.5f*mm.waitTimePar(),
                "delay", 0.4f*mm.waitTimePar(),
                "easeType", iTween.EaseType.easeOutExpo,
                "oncomplete", "objDel"));


            iTween.FadeTo(opt, iTween.Hash(
                "a", 0,
                "time", 0.5f,
                "delay", 0.4f,
                "easeType", iTween.EaseType.easeOutExpo));

        }

        //********************************************
        //残ったオブジェクトの削除
        //********************************************

        private void objDel()
        {
            // Clearing moved first stops Update from triggering a second skip while cleanup runs.
            moved = false;
            if (copied != null)
            {
                for (int i = 0; i < copied.Length; i++)
                {
                    // Unity's null comparison also treats clones that were already destroyed as
                    // null, so a repeated cleanup passes over them.
                    if (copied[i] != null)
                    {
                        iTween.Stop(copied[i]);
                        Destroy(copied[i]);
                    }
                }
            }
            // Stopping this object's tweens also cancels the pending fade, so after a skip objDel
            // is not called a second time.
            iTween.Stop(this.gameObject);

            iTween.Stop(opt);
            // reset moves the sprite back to its start point and reloads the images, which also
            // restarts the overlay's random path.
            reset();
        }

        //********************************************
        //スキップ
        //********************************************

        private void onClickskip()
        {
            // Same cleanup as a finished cut-in; Update has already set mm.clickSkip before
            // calling this.
            moved = false;
            objDel();

        }

        //**************************************************
        //位置の初期化
        //**************************************************
        private void setPostion()
        {
            // The table is indexed by cut-in number; for example, No 1 starts at (12.6, -2) and
            // slides to (0, -2).
            startPosition = new Vector3[]{
                new Vector3(-12.3f,-1.4f,-4),
                new Vector3(12.6f,-2f,-4),
                new Vector3(-15f,-1.4f,-4),
                new Vector3(-15f,0f,-4),
                new Vector3(0,-10f,-4),
                new Vector3(14f,0,-4),
                new Vector3(14f,-0.5f,-4),
                new Vector3(-12.5f,-1.5f,-4),
                new Vector3(-11,-4,-4),
                new Vector3(15,-0.7f,-4),
                new Vector3(13,-1.3f,-4),
                new Vector3(0,-8,-4),
                new Vector3(15,-1.8f,-4),
                new Vector3(-13.2f,-1.4f,-4),
                new Vector3(-12.3f,-1.4f,-4)
            };
            endPosition = new Vector3[]{
                new Vector3(0.3f,-1.4f,-4),
                new Vector3(0,-2f,-4),
                new Vector3(0,-1.4f,-4),
                new Vector3(0,0,-4),
                new Vector3(0,-2f,-4),
                new Vector3(0,0,-4),
                new Vector3(1.5f,-0.5f,-4),
                new Vector3(-1.5f,-1.5f,-4),
                new Vector3(0,-4,-4),
                new Vector3(0,-0.7f,-4),
                new Vector3(-1.8f,-1.3f,-4),
                new Vector3(0,0,-4),
                new Vector3(1.5f,-1.8f,-4),
                new Vector3(0.4f,-1.4f,-4),
                new Vector3(0.3f,-1.4f,-4)
            };

            if (No == 0)
            {
                vector = new Vector3(1.5f, 0, 0);
            }

            // This sets the world position, while the overlay's path uses local coordinates.
            transform.position = startPosition[No];

        }

        public void reset()
        {
            setPostion();
            init();
        }
    }
}
