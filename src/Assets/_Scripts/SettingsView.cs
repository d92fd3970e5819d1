/// <summary>
/// A view that starts hidden, with sound and music on by default.
/// </summary>
public class SettingsView : ViewScript
{
	public static SettingsView instance;

	public bool soundOn = true;
	public bool musicOn = true;

	public override void Awake()
	{
		instance = this;
		base.Awake();
	}
}
