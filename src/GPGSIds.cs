/// <summary>
/// Holds the six mission achievement IDs as constants. Because they are const, their values are
/// copied into calling code when it compiles.
/// </summary>
public static class GPGSIds
{
	public const string achievement_mission_1 = "ACHIEVEMENT_MISSION_1_ID"; // achievement_mission_1
	public const string achievement_mission_2 = "ACHIEVEMENT_MISSION_2_ID"; // achievement_mission_2
	public const string achievement_mission_3 = "ACHIEVEMENT_MISSION_3_ID"; // achievement_mission_3
	public const string achievement_mission_4 = "ACHIEVEMENT_MISSION_4_ID"; // achievement_mission_4
	public const string achievement_mission_5 = "ACHIEVEMENT_MISSION_5_ID"; // achievement_mission_5
	public const string achievement_mission_6 = "ACHIEVEMENT_MISSION_6_ID"; // achievement_mission_6
}
