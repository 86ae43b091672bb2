// True while a generic pad drives the game through Input2, so the raw joystick buttons are not read twice.
public class ControllerSupport
{
	public static bool PadActive
	{
		get { return Input2.isPadActive(); }
	}
}
