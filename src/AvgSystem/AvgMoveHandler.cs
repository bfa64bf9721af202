using UnityEngine;
using DG.Tweening;

namespace AvgSystem
{
    /// <summary>
    /// Places and moves one object of the story stage: a background layer, a character or sub
    /// image, a light or the camera. A cut's avgViewImageData gives where the object stands when
    /// the cut starts (transform, color) and the moves that follow (moveData, see moveType).
    /// Only one move runs at a time on an object; starting a new one drops the old one.
    /// </summary>
    public class AvgMoveHandler : MonoBehaviour
    {
        private SpriteRenderer m_spriteRenderer;
        private Tween m_tween;
        // The running move goes on into the next cut (a step had moveNext).
        private bool m_moveNext = false;
        // Path of the picture on the sprite, so the same picture is not read again every cut.
        private string m_image = null;

        public SpriteRenderer spriteRenderer
        {
            get
            {
                if (m_spriteRenderer == null)
                {
                    m_spriteRenderer = GetComponent<SpriteRenderer>();
                }
                return m_spriteRenderer;
            }
        }

        public Light light
        {
            get
            {
                return GetComponent<Light>();
            }
        }

        /// <summary>
        /// Drops the running move where it is and forgets the loaded picture.
        /// </summary>
        public void moveInit()
        {
            if (m_tween != null && m_tween.IsActive())
            {
                m_tween.Kill(false);
            }
            m_tween = null;
            m_moveNext = false;
            m_image = null;
        }

        /// <summary>
        /// Shows the cut's picture (px, py is its pivot) and puts the object where the cut starts,
        /// or, with ed (skip, or moves turned off), straight where its moves end.
        /// </summary>
        public void updatePng2SpriteData(avgViewImageData d, float px, float py, binaryLoad.LoadType md, bool ed)
        {
            // The sprite can have been cleared by the stage since it was loaded.
            if (d.image != m_image || spriteRenderer.sprite == null)
            {
                m_image = d.image;
                spriteRenderer.sprite = string.IsNullOrEmpty(d.image) ? null : binaryLoad.loadPng2Sprite(d.image, px, py, md);
            }
            SpriteBillboard billboard = GetComponent<SpriteBillboard>();
            if (billboard != null)
            {
                billboard.enabled = d.bill;
            }
            if (ed)
            {
                setData2Transform(d);
            }
            else
            {
                d.transform.getTransform(transform);
                spriteRenderer.color = d.color.toColor();
            }
        }

        /// <summary>
        /// Puts the object where the data leaves it: at the last step of its moves when they would
        /// play (the first step has a time, as in AvgDataControl.execMovePlay), else where it starts.
        /// HideUp and HideDown steps do not move, so they give no place.
        /// </summary>
        public void setData2Transform(avgViewImageData d)
        {
            TransformSerializer t = d.transform;
            ColorSerializer c = d.color;
            if (d.moveData != null && d.moveData.Count > 0 && d.moveData[0].moveTime > 0)
            {
                foreach (avgViewImageMoveData m in d.moveData)
                {
                    if (m.moveMode != moveType.HideUp && m.moveMode != moveType.HideDown)
                    {
                        t = m.transform;
                        c = m.color;
                    }
                }
            }
            t.getTransform(transform);
            if (spriteRenderer != null)
            {
                spriteRenderer.color = c.toColor();
            }
        }

        /// <summary>
        /// Plays the moves of a sprite: place, scale, rotation and colour.
        /// </summary>
        public void setMoveTween(avgViewImageData d)
        {
            playMoves(d, true, true);
        }

        /// <summary>
        /// Plays only the colour of the moves, for a sub image that follows its character.
        /// </summary>
        public void setColorTween(avgViewImageData d)
        {
            playMoves(d, false, true);
        }

        /// <summary>
        /// Plays the moves of the camera: place, scale and rotation.
        /// </summary>
        public void setCamMoveTween(avgViewImageData d)
        {
            playMoves(d, true, false);
        }

        /// <summary>
        /// The player advanced: the move ends at its last place, unless it was marked to go on
        /// into the next cut.
        /// </summary>
        public void stopTween()
        {
            if (!m_moveNext)
            {
                endTween();
            }
        }

        /// <summary>
        /// Ends every move at its last place, those marked to go on into the next cut as well.
        /// </summary>
        public void stopTweenNext()
        {
            endTween();
        }

        /// <summary>
        /// Puts the camera where the cut starts; its moves, if any, are started after.
        /// </summary>
        public void updateCam2Transform(avgViewImageData d)
        {
            d.transform.getTransform(transform);
        }

        /// <summary>
        /// Puts the camera where the data says at once, with any move stopped where it is.
        /// </summary>
        public void updateCam2TransformEdit(avgViewImageData d)
        {
            if (m_tween != null && m_tween.IsActive())
            {
                m_tween.Kill(false);
            }
            m_tween = null;
            m_moveNext = false;
            d.transform.getTransform(transform);
        }

        private void endTween()
        {
            if (m_tween != null && m_tween.IsActive())
            {
                m_tween.Kill(true);
            }
            m_tween = null;
            m_moveNext = false;
        }

        private void setShow(bool show)
        {
            if (spriteRenderer != null)
            {
                spriteRenderer.enabled = show;
            }
        }

        /// <summary>
        /// The steps play one after another, each after its delay. moveLoop on the first step
        /// repeats them all until the move is stopped.
        /// </summary>
        private void playMoves(avgViewImageData d, bool move, bool paint)
        {
            if (m_tween != null && m_tween.IsActive())
            {
                m_tween.Kill(false);
            }
            m_moveNext = false;
            Sequence seq = DOTween.Sequence();
            foreach (avgViewImageMoveData m in d.moveData)
            {
                if (m.moveDelay > 0)
                {
                    seq.AppendInterval(m.moveDelay);
                }
                if (m.moveNext)
                {
                    m_moveNext = true;
                }
                if (m.moveMode == moveType.HideUp || m.moveMode == moveType.HideDown)
                {
                    bool up = m.moveMode == moveType.HideUp;
                    seq.AppendCallback(() => setShow(!up));
                    seq.AppendInterval(m.moveTime);
                    seq.AppendCallback(() => setShow(up));
                    continue;
                }
                bool first = true;
                if (move)
                {
                    seq.Append(transform.DOLocalMove(m.transform.position.toVector3(), m.moveTime));
                    seq.Join(transform.DOScale(m.transform.scale.toVector3(), m.moveTime));
                    seq.Join(transform.DOLocalRotate(m.transform.rotation.toVector3(), m.moveTime));
                    first = false;
                }
                if (paint && spriteRenderer != null)
                {
                    Tween colour = spriteRenderer.DOColor(m.color.toColor(), m.moveTime);
                    if (first)
                    {
                        seq.Append(colour);
                    }
                    else
                    {
                        seq.Join(colour);
                    }
                    first = false;
                }
                if (first)
                {
                    seq.AppendInterval(m.moveTime);
                }
            }
            if (d.moveData.Count > 0 && d.moveData[0].moveLoop)
            {
                seq.SetLoops(-1);
            }
            m_tween = seq;
        }
    }
}
