/// <summary>
/// DebugUtils drops a message whose level compares above the global one, so DebugInFile stands
/// below Debug: under the default global level Debug, such a message still passes and reaches the
/// file.
/// </summary>
public enum DebugLevel
{
	None,
	Error,
	Warning,
	DebugInFile,
	Debug,
}
