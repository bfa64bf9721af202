/*
 * Keeps one shared game speed, stepped by hotkeys in half-unit steps between 1 and 4, and copies
 * it into Unity's Time.timeScale on each Update call.
 */
using UnityEngine;

namespace UIMod
{
    public class GameSpeed
    {
        private static GameSpeed instance;
        public static GameSpeed Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameSpeed();
                }
                return instance;
            }
        }

        private float currentSpeed = 1.0f;

        private GameSpeed() { }

        public float CurrentSpeed
        {
            get { return currentSpeed; }
            // Clamping here bounds every change: at 4, adding 0.5 gives 4.5, which is stored as 4.
            private set { currentSpeed = Mathf.Clamp(value, 1.0f, 4.0f); }
        }

        public void Update()
        {
            // Only one hotkey counts per call, checked in the order increase, decrease, reset.
            if (HotKeys.IncreaseSpeed())
            {
                CurrentSpeed += 0.5f;
            }
            else if (HotKeys.DecreaseSpeed())
            {
                CurrentSpeed -= 0.5f;
            }
            else if (HotKeys.ResetSpeed())
            {
                CurrentSpeed = 1f;
            }
            if (Time.timeScale != CurrentSpeed)
            {
                Time.timeScale = CurrentSpeed;
            }
        }

        public void Reset()
        {
            // CurrentSpeed keeps its value, so a later Update call sets the scale back to it.
            Time.timeScale = 1f;
        }
    }
}
