/// <summary>
/// Declares three render modes, Normal, Horizontal and Vertical, with no logic.
/// </summary>
public enum RenderBillBoardType {
	Normal,
	Horizontal,
	Vertical
}
