/*
 * Distinguishes a local variable from a method argument, Local versus Arg.
 */
namespace MsgPack.Compiler
{
	public enum VariableType
	{
		
		Local,

		
		Arg
	}
}
