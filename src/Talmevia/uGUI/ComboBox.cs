/*
 * Builds a drop-down from GameObjects made at run time: AddItems wraps each entry in a
 * ComboBoxItem, makes its row and hooks OnUpdate so a later change redraws that row. A click on a
 * row's Button goes through SelectedIndex, which redraws the "Selected" caption and runs the
 * item's OnSelect. The "Items" and "Selected" children are made on first need and then kept.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Talmevia.uGUI
{
    /// <summary>
    /// Drop-down list. Each entry gets a child "Items/ItemN" with a Text and a Button that selects
    /// it; the selected caption is shown on the child "Selected".
    /// </summary>
    public class ComboBox : MonoBehaviour
    {
        public List<ComboBoxItem> Items = new List<ComboBoxItem>();

        /// <summary>
        /// -1 means nothing is selected, and DrawSelected then shows an empty caption.
        /// </summary>
        private int _selectedIndex = -1;
        private GameObject _itemRoot;
        private Text _selectedText;
        /// <summary>
        /// Kept in the same order as Items, so ClearItems can destroy every row it made.
        /// </summary>
        private readonly List<GameObject> _itemObjects = new List<GameObject>();

        /// <summary>
        /// Setting an index inside the list selects that entry and runs its OnSelect; other values
        /// are ignored.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                // Disabled entries can't be selected even from code, and the current selection
                // stays as it was.
                if (value < 0 || value >= Items.Count || Items[value].IsDisabled)
                    return;

                _selectedIndex = value;
                DrawSelected();

                if (Items[value].OnSelect != null)
                    Items[value].OnSelect();
            }
        }

        /// <summary>
        /// Takes strings, sprites or ComboBoxItems; the first entry added to an empty list becomes
        /// the selection.
        /// </summary>
        public void AddItems(params object[] list)
        {
            foreach (object o in list)
            {
                ComboBoxItem item;
                if (o is ComboBoxItem)
                    item = (ComboBoxItem)o;
                else if (o is Sprite)
                    item = new ComboBoxItem((Sprite)o);
                else
                    item = new ComboBoxItem(o.ToString());

                // Taken before Add, so the first item of an empty list is index 0 and its object
                // is "Item0".
                int index = Items.Count;
                Items.Add(item);
                GameObject obj = CreateItemObject(index);
                // The lambda captures this row's obj and item, so an OnUpdate redraws only that
                // row.
                item.OnUpdate = () => DrawItem(obj, item);
                DrawItem(obj, item);
            }

            // If entry 0 is disabled, the setter refuses it and nothing is selected.
            if (_selectedIndex == -1 && Items.Count > 0)
                SelectedIndex = 0;
        }

        public void ClearItems()
        {
            foreach (GameObject obj in _itemObjects)
                Destroy(obj);
            _itemObjects.Clear();
            Items.Clear();
            // This reset does not call OnSelect; the "Items" root stays, and new rows start again
            // at Item0.
            _selectedIndex = -1;
            DrawSelected();
        }

        private GameObject CreateItemObject(int index)
        {
            if (_itemRoot == null)
            {
                _itemRoot = new GameObject("Items");
                _itemRoot.transform.SetParent(transform);
            }
            GameObject obj = new GameObject("Item" + index);
            obj.transform.SetParent(_itemRoot.transform);
            obj.AddComponent<Text>();
            // The listener keeps the index the row had when it was made, so a click selects that
            // position in Items.
            obj.AddComponent<Button>().onClick.AddListener(() => SelectedIndex = index);
            _itemObjects.Add(obj);
            return obj;
        }

        private void DrawItem(GameObject obj, ComboBoxItem item)
        {
            obj.GetComponent<Text>().text = item.Caption;
            obj.GetComponent<Button>().interactable = !item.IsDisabled;
            // A change to the selected entry also refreshes the caption.
            if (Items.IndexOf(item) == _selectedIndex)
                DrawSelected();
        }

        private void DrawSelected()
        {
            if (_selectedText == null)
            {
                GameObject obj = new GameObject("Selected");
                obj.transform.SetParent(transform);
                _selectedText = obj.AddComponent<Text>();
            }
            _selectedText.text = _selectedIndex >= 0 ? Items[_selectedIndex].Caption : string.Empty;
        }
    }
}
