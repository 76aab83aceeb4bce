/*
 * A tool strip button that flips between an On and an Off state, each with its own text and image.
 * Each setter redraws at once, and a click flips the state and then raises ToggleChanged.
 */
using System.Windows.Forms;
using System.Drawing;
using Dradavex.Model;

namespace Dradavex.View.Controls.Custom
{
    public class ToggleToolStripButton : ToolStripButton
    {
        public event EmptyEventHandler ToggleChanged;
        /// <summary>
        /// The event is raised only when someone subscribes, and only from OnClick. Setting
        /// CurrentState in code changes the display without raising it.
        /// </summary>
        protected void OnToggleChanged() { if (ToggleChanged != null) ToggleChanged(); }

        public enum ToggleState
        {
            On,
            Off
        }

        private Image _imageOn;
        public Image ImageOn
        {
            get { return _imageOn; }
            // Each of these setters calls UpdateGui, so a change to the image or text of the
            // current state shows immediately.
            set { _imageOn = value; UpdateGui(); }
        }
        
        private Image _imageOff;
        public Image ImageOff
        {
            get { return _imageOff; }
            set { _imageOff = value; UpdateGui(); }
        }

        private string _textOn;
        public string TextOn
        {
            get { return _textOn; }
            set { _textOn = value; UpdateGui(); }
        }

        private string _textOff;
        public string TextOff
        {
            get { return _textOff; }
            set { _textOff = value; UpdateGui(); }
        }

        private ToggleState _currentState;
        public ToggleState CurrentState
        {
            get { return _currentState; }
            set { _currentState = value; UpdateGui(); }
        }

        /// <summary>
        /// Shows the text and image of the current state; the pair for the other state stays stored
        /// until the next flip.
        /// </summary>
        private void UpdateGui()
        {
            switch (_currentState)
            {
                case ToggleState.On:
                    Text = TextOn;
                    Image = ImageOn;
                    break;
                case ToggleState.Off:
                    Text = TextOff;
                    Image = ImageOff;
                    break;
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            // The base call runs first, so Click handlers still see the state from before the
            // flip; ToggleChanged handlers see the new state.
            base.OnClick(e);
            switch (_currentState)
	        {
                case ToggleState.Off:
                    _currentState = ToggleState.On;
                    break;
                case ToggleState.On:
                    _currentState = ToggleState.Off;
                    break;
            }
            UpdateGui();

            OnToggleChanged();
        }
    }
}
