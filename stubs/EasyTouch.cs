// Stand-in for EasyTouch, the touch screen's gestures: Pinch plays a pinch of delta pixels,
// fingers apart (out) when positive, together (in) when negative.
public class Gesture
{
	public float deltaPinch;
}

public static class EasyTouch
{
	public static event System.Action<Gesture> On_PinchIn;
	public static event System.Action<Gesture> On_PinchOut;

	public static void Pinch(float delta)
	{
		Gesture gesture = new Gesture { deltaPinch = System.Math.Abs(delta) };
		(delta < 0f ? On_PinchIn : On_PinchOut)?.Invoke(gesture);
	}
}
