/*
 * Answers per-frame input questions for the mod from Unity's Input class: each method polls the
 * current frame and reports whether its action was triggered. Some bindings are fixed here, while
 * the speed, minimap and save/load keys come from Settings.Instance on every call, so changed
 * bindings apply at once. GetKeyDown methods fire on the press frame and GetKeyUp methods on the
 * release frame. The last two methods instead edit an NTInputKeyList in place.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UIMod
{
    public static class HotKeys
    {
        private const int rightMiddleButton = 1;
        private const int mouseMiddleButton = 2;

        public static bool PrevSavePage()
        {
            // Positive y means scrolling up; NextEnemy and PrevEnemy read the same wheel in the
            // same directions.
            return Input.mouseScrollDelta.y > 0;
        }

        public static bool NextSavePage()
        {
            return Input.mouseScrollDelta.y < 0;
        }

        public static bool CancelAction(Transform transform)
        {
            // Backspace cancels anywhere; a mouse button 1 press cancels only when it lands
            // outside the given rect.
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                return true;
            }

            if (Input.GetMouseButtonDown(rightMiddleButton) == false)
            {
                return false;
            }

            RectTransform parentViewMenu = transform as RectTransform;

            Vector2 canvasPos;
            // With a null camera the screen point is mapped as for an overlay canvas, giving a
            // position in the same local space the rect is measured in.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(parentViewMenu, Input.mousePosition, null, out canvasPos);

            return !parentViewMenu.rect.Contains(canvasPos);
        }

        public static bool NextEnemy()
        {
            return Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D) || Input.mouseScrollDelta.y < 0f;
        }

        public static bool PrevEnemy()
        {
            return Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A) || Input.mouseScrollDelta.y > 0f;
        }

        public static bool ToggleSkillsPalette()
        {
            return Input.GetKeyDown(KeyCode.F1) || Input.GetKeyDown(KeyCode.Keypad0);
        }

        public static bool UseSkill01()
        {
            // Each skill has three bindings: a digit-row key, a letter from the R/F/V, T/G/B,
            // Y/H/N grid, and the numpad key in the same grid spot; skill 01 is the top-left spot,
            // so R and Keypad7.
            return Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.Keypad7);
        }
        public static bool UseSkill02()
        {
            return Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.Keypad4);
        }
        public static bool UseSkill03()
        {
            return Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.V) || Input.GetKeyDown(KeyCode.Keypad1);
        }
        public static bool UseSkill04()
        {
            return Input.GetKeyDown(KeyCode.Alpha4) || Input.GetKeyDown(KeyCode.T) || Input.GetKeyDown(KeyCode.Keypad8);
        }
        public static bool UseSkill05()
        {
            return Input.GetKeyDown(KeyCode.Alpha5) || Input.GetKeyDown(KeyCode.G) || Input.GetKeyDown(KeyCode.Keypad5);
        }
        public static bool UseSkill06()
        {
            return Input.GetKeyDown(KeyCode.Alpha6) || Input.GetKeyDown(KeyCode.B) || Input.GetKeyDown(KeyCode.Keypad2);
        }
        public static bool UseSkill07()
        {
            return Input.GetKeyDown(KeyCode.Alpha7) || Input.GetKeyDown(KeyCode.Y) || Input.GetKeyDown(KeyCode.Keypad9);
        }
        public static bool UseSkill08()
        {
            return Input.GetKeyDown(KeyCode.Alpha8) || Input.GetKeyDown(KeyCode.H) || Input.GetKeyDown(KeyCode.Keypad6);
        }
        public static bool UseSkill09()
        {
            return Input.GetKeyDown(KeyCode.Alpha9) || Input.GetKeyDown(KeyCode.N) || Input.GetKeyDown(KeyCode.Keypad3);
        }

        public static bool IncreaseSpeed()
        {
            return Input.GetKeyUp(Settings.Instance.KeyIncreaseSpeed);
        }

        public static bool DecreaseSpeed()
        {
            return Input.GetKeyUp(Settings.Instance.KeyDecreaseSpeed);
        }

        public static bool ResetSpeed()
        {
            return Input.GetKeyUp(Settings.Instance.KeyResetSpeed);
        }

        public static bool ShowMiniMap()
        {
            return Input.GetKeyUp(Settings.Instance.KeyMiniMap);
        }

        public static bool MiniMapDecreaseTransparency()
        {
            return Input.GetKeyUp(Settings.Instance.KeyMiniMapTransparencyDecrease);
        }

        public static bool MiniMapIncreaseTransparency()
        {
            return Input.GetKeyUp(Settings.Instance.KeyMiniMapTransparencyIncrease);
        }

        public static bool NeedSave()
        {
            return Input.GetKeyUp(Settings.Instance.KeySave);
        }

        public static bool NeedLoad()
        {
            return Input.GetKeyUp(Settings.Instance.KeyLoad);
        }

        public static bool NeedQuickSave()
        {
            return Input.GetKeyUp(KeyCode.F1);
        }

        public static bool NeedQuickLoad()
        {
            return Input.GetKeyUp(KeyCode.F2);
        }

        public static bool DialogHide()
        {
            // AlternateVNKeys moves Space from hiding the dialog to advancing it; hiding then
            // takes a Shift release or a mouse button 1 press.
            if (Settings.Instance.AlternateVNKeys)
            {
                return Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift) || Input.GetMouseButtonDown(rightMiddleButton);
            }
            else
            {
                return Input.GetKeyUp(KeyCode.Space);
            }
        }

        public static bool DialogNext()
        {
            if (Settings.Instance.AlternateVNKeys)
            {
                return Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter);
            }
            else
            {
                return Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter);
            }
        }

        public static bool DialogBorder()
        {
            return Input.GetKeyUp(KeyCode.V);
        }

        public static bool DialogBold()
        {
            return Input.GetKeyUp(KeyCode.B);
        }

        public static void UpdateInput(NTInputKeyList keys)
        {
            // GetMouseButton reports the held state, so the Space input is set on every frame the
            // middle button is down; on other frames the list's value is left as it was.
            if (Input.GetMouseButton(mouseMiddleButton))
            {
                keys.inputKeySpace = true;
            }
        }

        /// <summary>
        /// Rotate movement keys 90 degrees right.
        /// </summary>
        public static void RotateMovementKeys(NTInputKeyList keys)
        {
            if (Settings.Instance.RotateMovementKeys == false)
            {
                return;
            }

            // All four values are copied before any write, since assigning in place would
            // overwrite a direction that is still to be read.
            bool up = keys.inputArrowUp;
            bool right = keys.inputArrowRight;
            bool down = keys.inputArrowDown;
            bool left = keys.inputArrowLeft;

            // Example: with only right held, the list ends with inputArrowUp true and the other
            // three false, while a held up ends as left.
            keys.inputArrowUp = right;
            keys.inputArrowRight = down;
            keys.inputArrowDown = left;
            keys.inputArrowLeft = up;
        }
    }
}
