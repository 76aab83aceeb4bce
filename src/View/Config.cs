/*
 * Exposes view settings: a flag read through Configurator that defaults to true, and a format
 * string for building column-width setting keys.
 */
using Dradavex.Config;

namespace Dradavex.View
{
    class Config
    {
        public static bool ShowMoreInformationQuestionMarks
        {
            get
            {
                return Configurator.GetBool("ShowMoreInformationQuestionMarks", true);
            }
        }

        public const string ListColumnWidth = "{0}.{1}.{2}.Width";
    }
}
