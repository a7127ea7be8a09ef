namespace Shared
{
	/// <summary>
	/// Pairs a verification message with an integer level; both are settable.
	/// </summary>
	public interface IVerifyResult
	{

		/// <summary>
		/// Gets or sets the question error message.
		/// </summary>
		/// <value>The question error message.</value>
		string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the error level.
		/// </summary>
		/// <value>The error level.</value>
		int ErrorLevel { get; set; }
	}
}
