/// <summary>
/// Adds nothing to CommonInfoUI; it keeps the same text fields and buttons.
/// </summary>
public class CommonCostInfoUI : CommonInfoUI
{
}
