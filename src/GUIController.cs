/// <summary>
/// A holder for one static flag, which stays false until other code sets it.
/// </summary>
public class GUIController {
	public static bool forwardButtonFlag;
}
