/// <summary>
/// Only its type matters; the story screen is found by it.
/// </summary>
public class SelectStoryMenuUI : SeniaUIBase
{
}
