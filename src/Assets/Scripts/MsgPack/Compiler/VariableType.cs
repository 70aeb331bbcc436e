namespace MsgPack.Compiler
{
	/// <summary>
	///		Variable type for operations.
	/// </summary>
	public enum VariableType
	{
		/// <summary>
		///		Local variable.
		/// </summary>
		Local = 0,

		/// <summary>
		///		Argument.
		/// </summary>
		Arg = 1
	}
}
