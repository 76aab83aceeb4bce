/*
 * Holds one recorded error as a model object with its time, message, source, stack trace and inner
 * exception as text. Each setter goes through SetFieldValue with the property's own name, and
 * ToShortString joins the fields into a block of text. Errors is a typed collection of these
 * objects and adds no members of its own.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using Dradavex.Model.Attributes.Type;
using Dradavex.Model.Attributes.View;
using Dradavex.Model.Objects;

namespace Dradavex.Hope.Objects
{
	/// <summary>
	/// An exception as ErrorHelper stores it, kept until it is sent to Dradavex from the error
	/// form.
	/// </summary>
	[DebuggerDisplay("Error: Message={Message}")]
	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class Error : BaseObjectGeneric
	{
		private DateTime _dateTime;
		private string _message;
		private string _stacktrace;
		private string _source;
		private string _innerException;

		[DefaultSort, DefaultListColumn]
		public DateTime DateTime
		{
			get { return _dateTime; }
			// The name passed to SetFieldValue must match the property name, so renaming a
			// property means changing this string as well.
			set { SetFieldValue(ref _dateTime, value, "DateTime"); }
		}

		[MemoType, DefaultListColumn]
		public string Message
		{
			get { return _message; }
			set { SetFieldValue(ref _message, value, "Message"); }
		}

		[MemoType]
		public string Stacktrace
		{
			get { return _stacktrace; }
			set { SetFieldValue(ref _stacktrace, value, "Stacktrace"); }
		}

		public string Source
		{
			get { return _source; }
			set { SetFieldValue(ref _source, value, "Source"); }
		}

		[MemoType]
		public string InnerException
		{
			get { return _innerException; }
			set { SetFieldValue(ref _innerException, value, "InnerException"); }
		}

		/// <summary>
		/// The whole error, as the error form shows, copies and sends it.
		/// </summary>
		public override string ToShortString()
		{
			var sb = new StringBuilder();
			// The format gives a 24-hour clock with a four-digit year first, e.g. "2011-03-14
			// 09:05:00".
			sb.AppendLine(_dateTime.ToString("yyyy-MM-dd HH:mm:ss"));
			// The message line is always written; a null message still produces an empty line, so
			// the layout stays the same.
			sb.AppendLine(_message);
			// The optional parts are left out when they are null or empty, so no bare "Source: "
			// or "Inner exception: " label appears.
			if (!string.IsNullOrEmpty(_source)) sb.AppendLine("Source: " + _source);
			if (!string.IsNullOrEmpty(_stacktrace)) sb.AppendLine(_stacktrace);
			if (!string.IsNullOrEmpty(_innerException)) sb.AppendLine("Inner exception: " + _innerException);
			return sb.ToString();
		}
	}

	/// <summary>
	/// A typed list of Error objects with no extra behaviour.
	/// </summary>
	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class Errors : BaseObjectTypedCollection<Error>
	{
	}
}
