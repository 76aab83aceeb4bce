/*
 * Holds keyboard state for a CalendarControl: the last key, whether Control is down, and a flag
 * marking a key change that still waits to be handled.
 */
using System.Windows.Forms;
using Dradavex.Model;

namespace Dradavex.Hope.Controls.Planner.Calculations.Data
{
	public class KeyData
	{
		public event EmptyEventHandler KeyChanged;
		private readonly CalendarControl _planner;
		private bool _isControlKeyPressed;
		private Keys _key;
		private bool _keysToProcess;

		protected void OnKeyChanged()
		{
			if ( KeyChanged != null )
			{
				KeyChanged();
			}
		}

		public KeyData( CalendarControl planner )
		{
			_planner = planner;
		}

		public bool IsControlKeyPressed
		{
			get { return _isControlKeyPressed; }
			set { _isControlKeyPressed = value; }
		}

		public bool KeysToProcess
		{
			get { return _keysToProcess; }
			set { _keysToProcess = value; }
		}

		public Keys Key
		{
			get { return _key; }
			set
			{
				// Only a real change sets the pending flag and raises KeyChanged; assigning the
				// same key again does neither, and the flag stays set until KeysToProcess is
				// reset.
				if ( _key != value )
				{
					_key = value;
					_keysToProcess = true;
					OnKeyChanged();
				}
			}
		}
	}
}
