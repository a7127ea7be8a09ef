using System;
using System.Runtime.Serialization;

namespace BRASATEC.Data.MaxDiff
{
	/// <summary>
	/// An exception thrown by the MaxDiff designer
	/// </summary>
	[Serializable]
	public class MaxDiffDesignerException : Exception
	{
		/// <summary>
		/// Gets the exception description
		/// </summary>
		public MaxDiffDesignerExceptionDescription Description
		{
			get;
		}

		/// <summary>
		/// Gets and sets the maximum sets
		/// </summary>
		public long MaxPossibleSets
		{
			// Settable after construction so a thrower can attach the limit on sets once it is
			// known.
			get;
			set;
		}

		/// <summary>
		/// Constructor for the exception taking only a description.
		/// </summary>
		/// <param name="description">Description reflecting a type of MaxDiffDesigner exception.</param>
		public MaxDiffDesignerException(MaxDiffDesignerExceptionDescription description)
		{
			this.Description = description;
		}

		/// <summary>
		/// Constructor for the exception taking a description and detailed message.
		/// </summary>
		/// <param name="description">Description reflecting a type of MaxDiffDesigner exception.</param>
		/// <param name="message">The message that describes the error.</param>
		public MaxDiffDesignerException(MaxDiffDesignerExceptionDescription description, string message) : base(message)
		{
			Description = description;
		}

		/// <summary>
		/// Constructor for the exception
		/// </summary>
		/// <param name="description">Description reflecting a type of MaxDiffDesigner exception.</param>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">An inner exception.</param>
		public MaxDiffDesignerException(MaxDiffDesignerExceptionDescription description, string message, Exception inner) : base(message, inner)
		{
			Description = description;
		}

		/// <summary>
		/// Constructor used to rehydrate information about the
		/// exception.
		/// </summary>
		/// <param name="info">Serialized object data.</param>
		/// <param name="context">Contextual information about the source or destination.</param>
		protected MaxDiffDesignerException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
