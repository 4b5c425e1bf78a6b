/// <summary>
/// Two actions, Load and Unload, which get the default values 0 and 1.
/// </summary>
public enum ActionFlags
{
	Load,
	Unload
}
