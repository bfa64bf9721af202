using UnityEngine;
using System.Collections.Generic;

namespace AvgSystem
{
    /// <summary>
    /// The character stage of the story player: ten character sprites (children "Sprite0" to
    /// "Sprite9", the names FollowCamera looks for) and a sub image for each ("subSprite0" to
    /// "subSprite9"), which takes the colour moves of its character. An image's id is its slot.
    /// </summary>
    public class AvgCharsStageHandler : ComponentsControlBase
    {
        [SerializeField]
        private AvgMoveHandler[] m_Sprites = new AvgMoveHandler[10];
        public AvgMoveHandler[] Sprites { get { return m_Sprites; } }

        [SerializeField]
        private AvgMoveHandler[] m_subSprites = new AvgMoveHandler[10];
        public AvgMoveHandler[] subSprites { get { return m_subSprites; } }

        /// <summary>
        /// Stops every move and hides every sprite and sub image at the identity place.
        /// </summary>
        public void SetClear()
        {
            for (int i = 0; i < m_Sprites.Length; i++)
            {
                clearSprite(m_Sprites[i]);
                clearSprite(m_subSprites[i]);
            }
        }

        /// <summary>
        /// Shows the cut's characters; slots the list does not fill are emptied and hidden. With
        /// sk the place is set again from the data after the picture (see AvgMoveHandler).
        /// </summary>
        public void SetSprite(List<avgViewImageData> listobj, bool sk, bool ed)
        {
            setSprites(m_Sprites, listobj, sk, ed);
        }

        /// <summary>
        /// Shows the cut's sub images, in the same way as SetSprite.
        /// </summary>
        public void SetSubSprite(List<avgViewImageData> listobj, bool sk, bool ed)
        {
            setSprites(m_subSprites, listobj, sk, ed);
        }

        private void clearSprite(AvgMoveHandler sp)
        {
            if (sp != null)
            {
                sp.moveInit();
                sp.spriteRenderer.enabled = false;
                sp.spriteRenderer.sprite = null;
                sp.transform.localPosition = Vector3.zero;
                sp.transform.localScale = Vector3.one;
                sp.transform.localEulerAngles = Vector3.zero;
            }
        }

        private void setSprites(AvgMoveHandler[] sprites, List<avgViewImageData> listobj, bool sk, bool ed)
        {
            bool[] set = new bool[sprites.Length];
            for (int i = 0; i < listobj.Count; i++)
            {
                avgViewImageData d = listobj[i];
                if (d != null && sprites[d.id] != null)
                {
                    sprites[d.id].updatePng2SpriteData(d, 0.5f, 0.5f, binaryLoad.LoadType.Auto, ed);
                    sprites[d.id].spriteRenderer.enabled = d.enable;
                    if (sk)
                    {
                        sprites[d.id].setData2Transform(d);
                    }
                    set[d.id] = true;
                }
            }
            for (int i = 0; i < sprites.Length; i++)
            {
                if (!set[i] && sprites[i] != null)
                {
                    sprites[i].spriteRenderer.sprite = null;
                    sprites[i].spriteRenderer.enabled = false;
                }
            }
        }

        // ====================
        // コンポーネント管理
        // ====================
        public override void ResetControlComponents()
        {
            for (int i = 0; i < m_Sprites.Length; i++)
            {
                m_Sprites[i] = null;
                m_subSprites[i] = null;
            }
            SetControlComponents();
        }

        public override void SetControlComponents()
        {
            // Children must be named Sprite0 to Sprite9 and subSprite0 to subSprite9.
            for (int i = 0; i < m_Sprites.Length; i++)
            {
                m_Sprites[i] = CheckComponents<AvgMoveHandler>(m_Sprites[i], "Sprite" + i.ToString());
                m_subSprites[i] = CheckComponents<AvgMoveHandler>(m_subSprites[i], "subSprite" + i.ToString());
            }
        }
    }
}
