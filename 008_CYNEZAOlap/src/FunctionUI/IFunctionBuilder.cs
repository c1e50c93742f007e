namespace CYNEZA.Olap.FunctionUI
{
	/// <summary>
	/// A panel that builds one text function (fn{...}) for a document text element. The host
	/// dialog reads InError and Message before it takes FunctionDefinition.
	/// </summary>
	public interface IFunctionBuilder
	{
		bool InError { get; }

		string Message { get; }

		string FunctionDefinition { get; }

		string Description { get; }
	}
}
