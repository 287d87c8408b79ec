/*
 * The step numbers of the first-run tutorial funnel sent to analytics. The shop's steps are 1 to 5
 * (ShopManagerNew.TutorialState plus one); showing the missions comes after them.
 */
public static class FunnelTutorialSteps
{
	public const int display_missions = 6;
}
