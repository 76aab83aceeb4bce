/*
 * Opens the help file kept beside the executable, or, when it is missing, shows a translated
 * message naming its full path, used as both the text and the caption.
 */
using System.IO;
using System.Windows.Forms;
using Dradavex.Internationalization;

namespace Dradavex.Hope
{
	public static class HelpChm
	{
		public static void Show( Control parent )
		{
			string name = "Altavex.chm";

			name = Path.Combine( Application.StartupPath, name );
			if ( File.Exists( name ) )
			{
				Help.ShowHelp( parent, Path.Combine( Application.StartupPath, name ) );
			}
			else
			{
				MessageBox.Show( parent,
				                 Translator.Get( ValidationText.FileNotFound, name ),
				                 Translator.Get( ValidationText.FileNotFound, name ),
				                 MessageBoxButtons.OK,
				                 MessageBoxIcon.Error );
			}
		}
	}
}
