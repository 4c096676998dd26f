/*
 * The attribute that marks a module initializer for the C# compiler. .NET Framework 4.8 does not
 * ship it, so it is declared here, internal to this assembly; the compiler only looks for its name.
 */
namespace System.Runtime.CompilerServices {
	[AttributeUsage(AttributeTargets.Method, Inherited = false)]
	internal sealed class ModuleInitializerAttribute : Attribute {
	}
}
