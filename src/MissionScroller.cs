/*
 * Brings a mission into view on the map: ScrollToIndex takes the mission's place in the list of all
 * missions (0 first), opens its chapter and moves that chapter's scroll view to the mission's card.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionScroller : MonoBehaviour
{
	public void ScrollToIndex(int index)
	{
		index = Mathf.Clamp(index, 0, MissionDetails.GetInstance.missionsList.Count - 1);
		Vector2 place = MissionDetails.GetInstance.GetMissionChapterAndIndex(index);
		int ch = (int)place.x;
		MissionScrollerMultiple missions = LevelManager.Instance.missionScrollerMultiple;
		LevelManager.Instance.SelectChapter(ch);
		ScrollRect scroll = missions.scrollTransform[ch].GetComponent<ScrollRect>();
		int count = missions.scrollItems[ch].Count;
		if (scroll && count > 1)
		{
			// The cards run left to right: the first is at 0, the last at 1.
			scroll.normalizedPosition = new Vector2(place.y / (count - 1), scroll.normalizedPosition.y);
		}
	}
}
