/*
 * Builds the mission cards of every chapter: LoadMissions puts one card (a copy of scrollItem) a
 * mission of MissionDetails' chapters into that chapter's scroll view (scrollTransform), and keeps
 * them in scrollItems by chapter. GetLevelForChapter gives the index of the furthest unlocked
 * mission of a chapter, or -1 while all of them are locked.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionScrollerMultiple : MonoBehaviour
{
	//the card prefab
	public MissionScrollItem scrollItem;
	//one scroll view a chapter, the cards' parent
	public RectTransform[] scrollTransform;
	public List<List<MissionScrollItem>> scrollItems = new List<List<MissionScrollItem>>();

	public void LoadMissions()
	{
		for (int ch = 0; ch < MissionDetails.GetInstance.totalChapters; ch++)
		{
			List<MissionScrollItem> items = new List<MissionScrollItem>();
			foreach (MissionDetails.Mission m in MissionDetails.GetInstance.chaptersList[ch])
			{
				MissionScrollItem item = Instantiate(scrollItem, scrollTransform[ch], false);
				item.AssignMission(m);
				items.Add(item);
			}
			scrollItems.Add(items);
		}
	}

	public int GetLevelForChapter(int chapter)
	{
		int level = -1;
		for (int i = 0; i < scrollItems[chapter].Count; i++)
		{
			if (!scrollItems[chapter][i].locked)
			{
				level = i;
			}
		}
		return level;
	}
}
