// Stand-in for Android Native's ImmersiveMode: remembers that immersive mode was asked for.
public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	// Stand-in only.
	public bool isEnabled;

	public void EnableImmersiveMode() { isEnabled = true; }
}
