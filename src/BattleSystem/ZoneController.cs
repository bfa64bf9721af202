/*
 * Plays a hit effect for a group and raises per-member damage flags. Start finds the mob, effect,
 * player and main menu objects by name and caches the six member panels. onGroupHit spawns the
 * chosen particle and, 0.15 s later, sets onDMstart for each member in the player controller's
 * damage list. onGroupDelayHit sets onDLstart for each member and turns on only the first delayed
 * view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace BattleSystem
{
    public class ZoneController : MonoBehaviour
    {
        public int				groupNo;
        private MobController	mobCon;
        private EffectController effCon;
        private PlayerController pCon;
        private GameObject		particle;
        private GameObject		effect;
        private mainmenu			mm;

        private GameObject[]	members=new GameObject[6];
		private PlayerPartyDataSet pl;

        private float[] x=new float[]{-6.3f,-4f,-1.68f,0.82f,3.1f,5.4f};

        private bool isRunning;

        /// <summary>
        /// Flags are indexed by position in the damage list, and each list holds three slots.
        /// </summary>
        private List<bool> onDMstart = new List<bool>(new bool[]{false,false,false});
        private float delayTime = 0.1f;

        private List<bool> onDLstart = new List<bool>(new bool[]{false,false,false});
        private List<bool> onDLview = new List<bool>(new bool[]{false,false,false});

        void Start()
        {
            mobCon =GameObject.Find("MobController").GetComponent<MobController>();
            effCon =GameObject.Find("EffectController").GetComponent<EffectController>();
            pCon =GameObject.Find("PlayerController").GetComponent<PlayerController>();
            pl=gameDatas.Instance.userData.PlayerPartyData;
            mm=GameObject.Find("MainMenu").GetComponent<mainmenu>();

            for(int j=0; j < 6; j++)
            {
                members[j]=mm.msc.membersview.panels[j];
            }
        }


        public void onGroupHit()
        {
            // The effect prefab is the entry at effCon.effectID in effCon.particles.
            effect = (GameObject)Instantiate (effCon.particles[effCon.effectID]);

            // Placed 5000 units to the right of this zone on x, at z -3, and scaled to 1.5.
            effect.transform.position = new Vector3(transform.position.x + 5000, transform.position.y, -3);
            effect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

            StartCoroutine(DelayMethod(0.15f, () =>
            {
                for (int x = 0; x < pCon.damageList.member.Count; x++)
                {
                    onDMstart[x] = true;
                }
            }));
        }
        public void onGroupDelayHit()
        {
            // All view flags are cleared first, so only index 0 is on afterwards.
            for (int x = 0; x < 3; x++)
            {
                onDLview[x] = false;
            }
            for (int i = 0; i < pCon.damageList.member.Count; i++)
            {
                onDLstart[i] = true;
            }
            onDLview[0] = true;
        }

        /// <summary>
        /// Waits waitTime seconds of scaled game time, then runs action once.
        /// </summary>
        private IEnumerator DelayMethod(float waitTime, Action action)
        {
            yield return new WaitForSeconds(waitTime);
            action();
        }

    }
}
