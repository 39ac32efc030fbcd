/// <summary>
/// Holds one static read-only string field, kMentorPanel.
/// </summary>
public class TagConstants
{
	public static readonly string kMentorPanel = "MentorPanel";

}
