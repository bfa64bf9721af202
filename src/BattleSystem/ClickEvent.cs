/*
 * Ends the battle result view on a pointer click: a left click once the view has finished and no
 * item view is open, or a right click once clexEnd is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace BattleSystem
{
    public class ClickEvent : MonoBehaviour, IPointerClickHandler
    {
        public BattleResult BR;
        public mainmenu mm;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // The first accepted click sets skipFlag, so later clicks are ignored; while an item
            // choice is open, both buttons are blocked.
            if (BR.skipFlag || BR.itemChoice)
                return;

            if (BR.viewEnd && !BR.itemView && eventData.button == PointerEventData.InputButton.Left)
            {
                BR.skipFlag = true;
                BR.OnResultViewEnd();
                mm.endBattleView = true;
            }
            if (BR.clexEnd && eventData.button == PointerEventData.InputButton.Right)
            {
                BR.skipFlag = true;
                BR.OnResultViewEnd();
                mm.endBattleView = true;
            }
        }
    }

}
