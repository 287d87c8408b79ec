/*
 * Mission flags and the kill count kept beside GUIManagerInGame's own: whether play may resume,
 * whether the mission failed, and how many enemies were killed.
 */
public static class GUI_Controller
{
	public static bool resume;
	public static bool missionfailed;
	public static int KilledAnimals;
}
