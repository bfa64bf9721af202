/*
 * Draws a damage number as a row of digit quads cut from a 4×4 texture atlas, waits, then drifts
 * it upward and destroys it. SetValue builds the mesh. Start picks the wait: a short timed wait
 * for delayed attacks that are not the last, otherwise a click or timed wait chosen by the menu.
 * When the wait ends, DeleteObject starts the rise, and its completion callback TweenStop removes
 * the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BattleSystem
{
    public class DamageBillboard : MonoBehaviour
    {

        private Camera targetCamera;

        private Transform _cameraTransform;

        private Transform _transform;

        private Transform _pTransform;

        private Mesh mesh;

        private Vector3[] ver;
        private int[] tri;
        private Vector2[] uv;

        private float startTime;

        private bool flg;

        private mainmenu mm;

        private MobController mc;
        private PlayerController pc;

        /// <summary>
        /// Runs in Awake, so mesh is ready for SetValue even if SetValue is called before Start.
        /// </summary>
        private void Awake()
        {
            mesh = this.gameObject.GetComponent<MeshFilter>().mesh;
            mm = GameObject.Find("MainMenu").GetComponent<mainmenu>();

            mc = GameObject.Find("MobController").GetComponent<MobController>();
            pc = GameObject.Find("PlayerController").GetComponent<PlayerController>();
        }

        // Use this for initialization
        void Start()
        {
            this.targetCamera = Camera.main;

            if (this.targetCamera != null) _cameraTransform = this.targetCamera.transform;
            _transform = transform;
            startTime = Time.time;

            // For a delayed attack that is not the last, a timed wait of 0.2 × mm.wait is used
            // instead of the menu's click setting.
            if (mc.delayAttack || pc.delayAttack)
            {
                if (!mm.lastAttack2)
                {
                    StartCoroutine(WaitMethod(false, mm.wait * 0.2f, () =>
                    {
                        DeleteObject();
                    }));
                    return;
                }
            }

            StartCoroutine(WaitMethod(mm.click, mm.wait, () =>
            {
                DeleteObject();
            }));

        }

        /// <summary>
        /// Guards WaitMethod so that only one wait runs per billboard at a time.
        /// </summary>
        private bool isRunning = false;


        IEnumerator WaitMethod(bool click, float waitTime, System.Action action)
        {

            if (isRunning)
            {
                yield break;
            }

            isRunning = true;

            // Waiting is here.
            if (click)
            {
                // Click mode waits for mm.keyDown with no time limit.
                while (!mm.keyDown)
                {
                    yield return 0;
                }
            }
            else
            {
                // Timed mode ends when keyDown is seen or when the summed frame time passes
                // waitTime.
                float timer = 0;
                while (!mm.keyDown)
                {
                    timer += Time.deltaTime;
                    if (timer > waitTime)
                        break;
                    yield return 0;
                }
            }
            action();

            isRunning = false;
        }

        public void DeleteObject()
        {
            // Rises 1 unit over 2.5 s times the wait factor; TweenStop then stops the tweens and
            // destroys the object.
            iTween.MoveBy(this.gameObject, iTween.Hash(
                    "y", 1f,
                    "time", 2.5f * mm.waitTimePar(),
                    "easeType", iTween.EaseType.easeOutExpo,
                    "oncomplete", "TweenStop",
                    "oncompletetarget", this.gameObject
                ));

            // Only effect level 0 fades the number, to fully transparent over 1.5 s after a 0.5 s
            // delay.
            if (mm.effectLevel == 0)
            {
                iTween.ColorTo(this.gameObject, iTween.Hash(
                            "color", new Color(1.0f, 1.0f, 1.0f, 0.0f),
                            "time", 1.5f,
                            "delay", 0.5f
                        ));
            }
        }

        private void TweenStop()
        {
            iTween.Stop(this.gameObject);
            Destroy(this.gameObject);
        }

        public void SetValue(int value)
        {
            CreateMesh(value);

            // Vertices are assigned before triangles, so the new indices refer to the new
            // vertices.
            mesh.vertices = ver;
            mesh.triangles = tri;
            mesh.uv = uv;
        }

        private void CreateMesh(int value)
        {
            float width = 0.60f;
            float height = 0.5f;

            float tracking = -0.25f;

            float colum = 4.0f;
            float row = 4.0f;

            // Each character of the decimal text becomes one quad; a negative value adds a '-'
            // that int.Parse below rejects with an exception.
            string num = value.ToString();
            int sz = num.Length;

            ver = new Vector3[sz * 4];
            tri = new int[sz * 6];
            uv = new Vector2[sz * 4];

            // The row starts half its unspaced width left of center, and tracking then shifts each
            // digit toward the middle. For 123, t = -0.9 and the digits span -0.65..-0.05,
            // -0.3..0.3 and 0.05..0.65, so neighbors overlap by 0.25.
            float t = width / 2 * -sz;
            float tr = 0;

            for (int i = 0; i < sz; i++)
            {
                tr = tracking * (i - (sz - 1) / 2.0f);

                // Vertex order for each quad: top-left, bottom-left, top-right, bottom-right.
                ver[i * 4] = new Vector3(t + width * i + tr, height, 0.0f);

                ver[i * 4 + 1] = new Vector3(t + width * i + tr, -height, 0.0f);

                ver[i * 4 + 2] = new Vector3(t + width * (i + 1) + tr, height, 0.0f);

                ver[i * 4 + 3] = new Vector3(t + width * (i + 1) + tr, -height, 0.0f);

                // Two triangles per quad, (1,0,2) and (1,2,3), cover the rectangle.
                tri[i * 6] = i * 4 + 1;

                tri[i * 6 + 1] = i * 4;

                tri[i * 6 + 2] = i * 4 + 2;

                tri[i * 6 + 3] = i * 4 + 1;

                tri[i * 6 + 4] = i * 4 + 2;

                tri[i * 6 + 5] = i * 4 + 3;

                // Digit n uses atlas column n % 4 and row floor(n / 4) counted from the top; for
                // example, 6 maps to u 0.5..0.75 and v 0.75 down to 0.5.
                int n = int.Parse(num.Substring(i, 1));

                uv[i * 4] = new Vector2(0 + (1 / colum) * (n % colum),
                    1 - (1 / row) * Mathf.Floor(n / row));

                uv[i * 4 + 1] = new Vector2(0 + (1 / colum) * (n % colum),
                    1 - (1 / row) * (Mathf.Floor(n / row) + 1));

                uv[i * 4 + 2] = new Vector2(0 + (1 / colum) * (n % colum + 1),
                    1 - (1 / row) * Mathf.Floor(n / row));

                uv[i * 4 + 3] = new Vector2(0 + (1 / colum) * (n % colum + 1),
                    1 - (1 / row) * (Mathf.Floor(n / row) + 1));

            }
        }
    }
}
