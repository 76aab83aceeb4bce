/*
 * Collects error messages, and a result counts as failed once it holds any message. Merge appends
 * another result's messages. AddError applies string.Format only when parameters are passed, so
 * braces in a message added without parameters stay literal text.
 */
using System.Collections.Generic;
using System.Text;

namespace Dradavex.Model
{
    public class ResultStatus 
    {
        private readonly List<string> _errorMessages = new List<string>();

        public bool HasFailed
        {
            get { return _errorMessages.Count > 0; }
        }

        public void Merge(ResultStatus validationStatus)
        {
            if (validationStatus == null) return;
            _errorMessages.AddRange(validationStatus._errorMessages);
        }

        public void AddError(string errorMessage)
        {
            AddError(errorMessage, null);
        }

        public void AddError(string errorMessage, params string[] pars)
        {
            if (pars != null)
            {
                _errorMessages.Add(string.Format(errorMessage, pars));
            }
            else
            {
                _errorMessages.Add(errorMessage);
            }
        }

        public string GetMessage()
        {
            var sb = new StringBuilder();
            foreach( var errorMessage in _errorMessages)
            {
                // Each message ends with a newline, including the last; with no messages the
                // result is an empty string.
                sb.AppendFormat("{0}\n", errorMessage);
            }
            return sb.ToString();
        }
    }
}
