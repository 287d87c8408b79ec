/*
 * Fills a grid with a title cell at the start of each row followed by width seat cells, and can
 * clear it again. populateScrollView sets the GridLayoutGroup column count to width + 1, creates
 * the cells from TicketsManager data and widens contentRect.anchorMax as it goes. ClearScrollView
 * destroys every cell and restores the anchors cached in Start, so Start must have run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SeatScroller : MonoBehaviour {

	public GameObject ScrollContent;
	//the prefab
	public GameObject ScrollItem;
	//the prefab which contains a title .
	public GameObject rowTitleItem;

	//the scroll rect, used to identify content size.
	public RectTransform contentRect;

	/// <summary>
	/// anchorMax as it was at Start, restored by ClearScrollView after populateScrollView has
	/// enlarged it.
	/// </summary>
	private Vector2 defaultAnchors;

	//the width and the height of the scroll item, used to position it properly.
	public float itemWidth;
	public float itemHeight;

	//contains the items in the upper scroll view
	public List<SeatPrefab> scrollItems = new List<SeatPrefab>();

	//the scrollview class.
	public ScrollRect scroll;

	//contains the scroll RectTransorm.
	public RectTransform scrollTransform;

	void Start () {
		defaultAnchors = contentRect.anchorMax;
	}

	public void ClearScrollView () {

		// Each pass removes index 0 and decrements i, so i returns to 0 and the loop runs until
		// the list is empty.
		for(int i =0; i< scrollItems.Count; ++i)
		{
			SeatPrefab seat = scrollItems[0];
			scrollItems.RemoveAt(0);
			Destroy(seat.gameObject);
			seat = null;
			--i;
		}

		//change back the anchormax to the defult value.
		contentRect.anchorMax = defaultAnchors;


	}


	public void populateScrollView (int width, int height){


		//calculate the total number of elements in this screen.
		int elementCount = width * height;

		//set the grid layout to the width of my seats.
		//use the width + 1 to consider that i have a title
		contentRect.gameObject.GetComponent<GridLayoutGroup>().constraintCount = width + 1;

		//the Condition, for the first title is. the row>0 && length==0;
		for (int i = 0; i < height; i++) {
			//now we need to loop over the width +1 to accommodate the title..
			for(int j = 0; j < width + 1; j++){
				
				//calculate the new coords of the MOST up left corner.
				float addedWidth;
				float addedHeight;

				// Only the first row grows x, by itemWidth per cell, and each later row grows y
				// once at its title cell. For width 3 and height 2, x grows by 4 × itemWidth and y
				// by 1 × itemHeight.
				if(i > 0 && j == 0){
					addedHeight = itemHeight;
					addedWidth = 0f;

				}
				else if (i == 0){
					addedHeight = 0f;
					addedWidth = itemWidth;
				}else{
					addedHeight = 0f;
					addedWidth = 0f;

				}

				
				//the idea is, each frame, i need to change the position of the anchorMax;
				//so it gradualy increases the size of the scrollContent to different directions.
				//which forms a feeling of motion.
				Vector2 newAnchorMax = new Vector2(contentRect.anchorMax.x + addedWidth , contentRect.anchorMax.y + addedHeight);
				contentRect.anchorMax = newAnchorMax;

				GameObject scrollItemObj;

				if (j == 0){
					scrollItemObj = Instantiate(rowTitleItem);
				}else{

					scrollItemObj = Instantiate(ScrollItem);
				}

				// Reparenting this way keeps the world transform, so the scale is reset to 1 to
				// match the grid.
				scrollItemObj.transform.parent = ScrollContent.transform;
				scrollItemObj.transform.localScale = new Vector3(1,1,1);
				
				// Both prefabs must carry SeatPrefab, or seat is null on the next call.
				SeatPrefab seat = scrollItemObj.GetComponent<SeatPrefab> ();

				if (j == 0) {
					seat.AssignRowTitle(TicketsManager.Instance.GetValidRowName(i));
				} else {
					// j - 1 skips the title column, so seat data is looked up by seat column first
					// and row second.
					seat.AssignSeatData (TicketsManager.Instance.GetObject (j-1, i));
				}

				scrollItems.Add (seat);

			}
		}

		int missionsCompleted=PlayerPrefs.GetInt("MissionsCompleted",1)-1;//Mission isn't 0 based . so -1 is needed.
		Debug.Log("CL="+missionsCompleted);
	}
}
