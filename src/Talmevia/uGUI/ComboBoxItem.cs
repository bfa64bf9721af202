/*
 * Holds one combo box entry's caption, sprite and disabled flag as serialized fields, plus a
 * public select callback and an internal update callback. Each property setter stores the new
 * value and then calls OnUpdate if one is attached, so whatever owns the item can redraw it. The
 * constructors write the backing fields directly and so never raise OnUpdate.
 */
using System;
using UnityEngine;

namespace Talmevia.uGUI
{
    [Serializable]
    public class ComboBoxItem
    {
        [SerializeField] private string _caption;
        [SerializeField] private Sprite _image;
        [SerializeField] private bool _isDisabled;

        /// <summary>
        /// Public, and set only by the constructors that take onSelect; nothing in this class
        /// invokes it.
        /// </summary>
        public Action OnSelect;
        /// <summary>
        /// Internal, so only code in the same assembly can attach it; it fires after every setter
        /// call, even when the new value equals the old one.
        /// </summary>
        internal Action OnUpdate;

        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;

                if (OnUpdate != null)
                    OnUpdate();
            }
        }

        public Sprite Image
        {
            get { return _image; }
            set
            {
                _image = value;

                if (OnUpdate != null)
                    OnUpdate();
            }
        }

        public bool IsDisabled
        {
            get { return _isDisabled; }
            set
            {
                _isDisabled = value;

                if (OnUpdate != null)
                    OnUpdate();
            }
        }

        /// <summary>
        /// Each constructor leaves the fields it does not take at their defaults: null caption or
        /// image, not disabled, and no OnSelect.
        /// </summary>
        public ComboBoxItem(string caption)
        {
            _caption = caption;
        }

        public ComboBoxItem(Sprite image)
        {
            _image = image;
        }

        public ComboBoxItem(string caption, bool disabled)
        {
            _caption = caption;
            _isDisabled = disabled;
        }

        public ComboBoxItem(Sprite image, bool disabled)
        {
            _image = image;
            _isDisabled = disabled;
        }

        public ComboBoxItem(string caption, Sprite image, bool disabled)
        {
            _caption = caption;
            _image = image;
            _isDisabled = disabled;
        }

        public ComboBoxItem(string caption, Sprite image, bool disabled, Action onSelect)
        {
            _caption = caption;
            _image = image;
            _isDisabled = disabled;

            OnSelect = onSelect;
        }

        public ComboBoxItem(string caption, Sprite image, Action onSelect)
        {
            _caption = caption;
            _image = image;

            OnSelect = onSelect;
        }

        public ComboBoxItem(string caption, Action onSelect)
        {
            _caption = caption;

            OnSelect = onSelect;
        }

        public ComboBoxItem(Sprite image, Action onSelect)
        {
            _image = image;

            OnSelect = onSelect;
        }
    }
}
