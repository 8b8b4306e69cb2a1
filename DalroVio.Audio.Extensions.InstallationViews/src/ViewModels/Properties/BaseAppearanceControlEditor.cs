/*
 * Holds one colour and one size for a group of selected appearance controls and writes edits back
 * to them. EditItemsProperties seeds both values from the first control and sets a mismatch flag
 * when any other control differs. The setters write to whatever list the subclass returns from
 * getSelectedItems. Colour writes reach the controls only between Loaded and Unloaded, while size
 * writes reach them at any time. Setting either value clears its mismatch flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DalroVio.Audio.Extensions.InstallationViews.Enums;
using DalroVio.Audio.Extensions.InstallationViews.ViewModels.Controls.UIControls;

namespace DalroVio.Audio.Extensions.InstallationViews.ViewModels.Properties
{
    /// <summary>
    /// provides a base for colo/size editors.
    /// </summary>
    public abstract class BaseAppearanceControlEditor : BaseProprtiesEditor
    {
        #region fields

        /// <summary>
        /// Gates whether colour and, in the zones editor, zone changes reach the selected controls;
        /// Loaded sets it and Unloaded clears it.
        /// </summary>
        protected bool m_raiseChanges;
        private Color m_selectedColor;
        private bool m_selectedColorMismatch;
        private UIControlSize? m_selectedSize;
        private bool m_selectedSizeMismatch;

        #endregion fields

        #region Properties

        public Color SelectedColor
        {
            get => m_selectedColor;
            set
            {
                // Color is a struct, so Equals compares channel values; assigning the same colour
                // again neither writes to the controls nor raises a notification.
                if (Equals(m_selectedColor, value)) return;

                m_selectedColor = value;

                if (m_raiseChanges)
                {
                    foreach (var control in getSelectedItems())
                    {
                        control.Background = value;
                    }
                }

                NotifyOfPropertyChange(() => SelectedColor);
                // A chosen colour is treated as common to the whole selection, so the flag is
                // cleared even when m_raiseChanges kept the colour from being written.
                SelectedColorMismatch = false;
            }
        }

        public bool SelectedColorMismatch
        {
            get => m_selectedColorMismatch;
            set
            {
                if (m_selectedColorMismatch == value) return;
                m_selectedColorMismatch = value;
                NotifyOfPropertyChange(() => SelectedColorMismatch);
            }
        }

        public UIControlSize? SelectedSize
        {
            get => m_selectedSize;
            set
            {
                if (m_selectedSize == value) return;

                m_selectedSize = value;

                // A null size is stored and notified but leaves the controls untouched.
                if (value != null)
                {
                    foreach (var control in getSelectedItems())
                    {
                        control.Size = value.Value;
                    }
                }

                NotifyOfPropertyChange(() => SelectedSize);
                SelectedSizeMismatch = false;
            }
        }

        public bool SelectedSizeMismatch
        {
            get => m_selectedSizeMismatch;
            set
            {
                if (m_selectedSizeMismatch == value) return;
                m_selectedSizeMismatch = value;
                NotifyOfPropertyChange(() => SelectedSizeMismatch);
            }
        }

        #endregion

        #region overrides of BaseProprtiesEditor

        public override void EditItemsProperties(IEnumerable items)
        {
            // With a null selection, or one holding no appearance controls, the previous colour,
            // size and flags are kept.
            if (items != null)
            {
                var controls = items.OfType<BaseAppearanceControl>().ToList();
                if (controls.Count != 0)
                {
                    SelectedSizeMismatch = false;
                    SelectedColorMismatch = false;

                    // The fields are written directly rather than through the setters, so loading
                    // a selection does not push the first control's values onto the others; the
                    // notifications are raised by hand instead.
                    m_selectedSize = controls[0].Size;
                    m_selectedColor = controls[0].Background;
                    NotifyOfPropertyChange(() => SelectedSize);
                    NotifyOfPropertyChange(() => SelectedColor);

                    // The flags accumulate with |=. For sizes Large, Large, Small, the first two
                    // comparisons give false and the third sets SelectedSizeMismatch to true,
                    // where it stays. The first control is compared with itself and never sets a
                    // flag.
                    foreach (var appearanceControl in controls)
                    {
                        SelectedSizeMismatch |= m_selectedSize != appearanceControl.Size;
                        SelectedColorMismatch |= !Equals(m_selectedColor, appearanceControl.Background);
                    }
                }
            }
        }

        #endregion

        #region Public Methods (useful for styles)

        public void Loaded()
        {
            m_raiseChanges = true;
        }

        /// <summary>
        /// Goes through SelectedSize, so it resizes every selected control and clears
        /// SelectedSizeMismatch; nothing happens if the size is already Large.
        /// </summary>
        public void SetSizeLarge()
        {
            SelectedSize = UIControlSize.Large;
        }

        public void SetSizeSmall()
        {
            SelectedSize = UIControlSize.Small;
        }

        public void Unloaded()
        {
            m_raiseChanges = false;
        }

        #endregion

        #region abstracts

        /// <summary>
        /// Returns the subclass's current selection, which the SelectedColor and SelectedSize
        /// setters enumerate on every change.
        /// </summary>
        protected abstract IEnumerable<BaseAppearanceControl> getSelectedItems();

        #endregion abstracts
    }
}
