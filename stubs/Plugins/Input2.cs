// Stand-in for the MOGA gamepad facade (a device): no pad is connected unless the host's pad command or a test sets this state.
public class Input2
{
	public class PadData
	{
		public float rightBottom;
		public float leftBottom;
	}

	// One-frame presses, set by whoever plays the pad for the frame they happen.
	public static bool mRight, mLeft, mUp, mDown, mAPress, mBPress, mXPress, mYPress, mStartPress, mRTPress, mLTPress, LostConnection;
	public static float mAxisX;
	public static PadData mPadData = new PadData();

	// Connection and held-button state of the pad.
	public static bool mogaActive, mogaPro, padActive, aDown, bDown;

	public static bool isMogaActive() { return mogaActive; }
	public static bool isMogaPro() { return mogaPro; }
	public static bool isPadActive() { return padActive; }
	public static bool isADown() { return aDown; }
	public static bool isBDown() { return bDown; }
}
