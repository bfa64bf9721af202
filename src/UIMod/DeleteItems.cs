/*
 * Gives a delete button a click handler that removes every item view marked for deletion and
 * allowed to be deleted, then runs the follow-up actions those deletions hand back, each distinct
 * one once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UIMod
{
    public static class DeleteItems
    {
        /// <summary>
        /// Add onclick listener to the delete button.
        /// </summary>
        public static void Init(GameObject deleteBtn)
        {
            if (deleteBtn == null)
            {
                return;
            }
            // If the object already has a Button, nothing is added, so repeat Init calls never
            // stack a second DeleteAll listener.
            if (deleteBtn.GetComponent<UnityEngine.UI.Button>() != null)
            {
                return;
            }
            UnityEngine.UI.Button btn = deleteBtn.gameObject.AddComponent<UnityEngine.UI.Button>();
            btn.onClick.AddListener(DeleteAll);
        }


        private static void DeleteAll()
        {
            itemCView[] allItemsView = Object.FindObjectsOfType<itemCView>();

            // Delegate equality makes the set collapse actions with the same target and method,
            // and they run only after the scan of all views has finished.
            HashSet<System.Action> toInvoke = new HashSet<System.Action>();
            foreach (itemCView view in allItemsView)
            {
                if (view.MarkDelete && view.CanDelete)
                {
                    System.Action action;
                    if (view.DeleteItem(out action))
                    {
                        toInvoke.Add(action);
                    }
                }
            }

            foreach (System.Action action in toInvoke)
            {
                action();
            }
        }
    }

}
