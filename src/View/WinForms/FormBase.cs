using System;
using System.Drawing;
using System.Windows.Forms;
using Dradavex.Config;
using Dradavex.View.WinForms.Objects;

namespace Dradavex.View.WinForms
{
    /// <summary>
    /// Base of the program's forms. On load the steps run in this order: InitializeForm,
    /// InitializeEvents, InitializeTexts, InitializeColors, RefreshView. Closing asks CloseView,
    /// which can keep the form open by returning false.
    /// </summary>
    public class FormBase : Form
    {
        /// <summary>
        /// Painted as the form's background when set (in InitializeColors).
        /// </summary>
        protected Gradient _backGradient;

        /// <summary>
        /// The control (usually the form) this form was opened from.
        /// </summary>
        public Control ParentControl { get; set; }

        public FormBase()
        {
            // The forms react to keys (F6, Ctrl+S, Delete ...) whatever child has the focus.
            KeyPreview = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (!DesignMode)
            {
                InitializeForm();
                InitializeEvents();
                InitializeTexts();
                InitializeColors();
                RefreshView();
            }
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!e.Cancel && !DesignMode && !CloseView())
                e.Cancel = true;
            base.OnFormClosing(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (_backGradient == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            _backGradient.Paint(e.Graphics, ClientRectangle);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The gradient spans the whole client area, so it is repainted at every size.
            if (_backGradient != null)
                Invalidate();
        }

        /// <summary>
        /// Keeps the form's size and place in the settings, under the form's name and the given
        /// type: restored now, saved when the form closes. Fixed-size dialogs keep only their place.
        /// </summary>
        protected void HookConfig(Type type)
        {
            var key = type != null ? string.Format("{0}.{1}", GetName(), type.Name) : GetName();
            var sizeKey = key + ".Size";
            var locationKey = key + ".Location";

            if (IsResizable())
                Size = Configurator.GetSize(sizeKey, Size);

            var none = new Point(int.MinValue, int.MinValue);
            var location = Configurator.GetPoint(locationKey, none);
            if (location != none && IsOnScreen(location))
            {
                StartPosition = FormStartPosition.Manual;
                Location = location;
            }

            FormClosed += (sender, e) =>
            {
                // A minimized or maximized form has no place of its own to keep.
                if (WindowState != FormWindowState.Normal)
                    return;
                if (IsResizable())
                    Configurator.Set(sizeKey, Size);
                Configurator.Set(locationKey, Location);
            };
        }

        private bool IsResizable()
        {
            return FormBorderStyle == FormBorderStyle.Sizable || FormBorderStyle == FormBorderStyle.SizableToolWindow;
        }

        private static bool IsOnScreen(Point location)
        {
            foreach (var screen in Screen.AllScreens)
            {
                if (screen.WorkingArea.Contains(location))
                    return true;
            }
            return false;
        }

        #region Steps for the derived forms

        protected virtual void InitializeForm()
        {
        }

        protected virtual void InitializeEvents()
        {
        }

        protected virtual void InitializeTexts()
        {
        }

        protected virtual void InitializeColors()
        {
        }

        /// <summary>
        /// Loads the data into the form's controls.
        /// </summary>
        protected virtual bool RefreshView()
        {
            return true;
        }

        /// <summary>
        /// Asked before the form closes; false keeps it open.
        /// </summary>
        protected virtual bool CloseView()
        {
            return true;
        }

        /// <summary>
        /// The form's name in the settings.
        /// </summary>
        protected virtual string GetName()
        {
            return GetType().Name;
        }

        #endregion
    }
}
