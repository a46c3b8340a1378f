/*
 * Exception type for the libraries, thrown by the wizard host when a page that already belongs to
 * a host is added; the protected constructor supports serialization.
 */
using System;
using System.Runtime.Serialization;

namespace MeltaZo
{
	/// <summary>
	/// Defines a custom exception class for the product libraries.
	/// </summary>
	[Serializable()]
	public class TaldarenException
		: Exception
	{

		#region Constructors

		public TaldarenException() : base() {}
		public TaldarenException(string text) : base(text) {}
		public TaldarenException(string text, Exception exception) : base(text, exception) {}

		protected TaldarenException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion
	}
}
