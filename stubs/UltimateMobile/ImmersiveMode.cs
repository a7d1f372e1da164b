// Stand-in for Android Native's ImmersiveMode: asking for immersive mode does nothing here.
public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode() { }
}
