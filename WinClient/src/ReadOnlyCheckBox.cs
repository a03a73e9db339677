/*
 * CheckBox that, while ReadOnly is true, skips the base handling of mouse-enter, mouse-down and
 * the Space key; Checked can still be set from code.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WinClient
{
    public class ReadOnlyCheckBox : CheckBox
    {
        [Category("Behavior"), DefaultValue(false)]
        public bool ReadOnly { get; set; } = false;

        protected override void OnMouseEnter(EventArgs e) { if (!ReadOnly) base.OnMouseEnter(e); }
        protected override void OnMouseDown(MouseEventArgs e) { if (!ReadOnly) base.OnMouseDown(e); }
        /// <summary>
        /// When ReadOnly is true, only Space is withheld; every other key still reaches the base
        /// handler.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) { if (!ReadOnly || e.KeyData != Keys.Space) base.OnKeyDown(e); }
    }
}
