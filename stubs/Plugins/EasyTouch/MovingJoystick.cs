// Stand-in for the touch package's joystick event: which joystick moved.
public class MovingJoystick
{
	public string joystickName;
}
