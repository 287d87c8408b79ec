/*
 * Fills one tournament leaderboard row and shortens long names the same way as the plain row. It
 * lights the marker for the rank, so rank "1" lights topPositions[0]. The claim button is hidden
 * on every refill; EnableClaimButton shows it, and Claim hides it before handing over to
 * TournamentManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardEntryTournament : MonoBehaviour 
{
	public Text rankText;
	public Text nameText;
	public Text scoreText;
	public GameObject[] topPositions;
	public GameObject claimButton;

	public void PopulateTextItems(string rank, string name, string score)
	{


		foreach(GameObject marker in topPositions)
		{
			marker.SetActive(false);
		}

		if(name.Length>17)
		{
			name = name.Substring(0,14) + "...";
		}
		rankText.text = rank;
		nameText.text = name;
		scoreText.text = score;

		int currnetIndex = int.Parse(rank);

		if(currnetIndex - 1 < topPositions.Length )
		{
			topPositions[currnetIndex - 1].SetActive(true);
		}

		if(claimButton)
		claimButton.SetActive(false);
	}

	public void EnableClaimButton()
	{
		if(claimButton)
		claimButton.SetActive(true);
	}


	public void Claim()
	{
		if(claimButton)
		claimButton.SetActive(false);
		TournamentManager.Instance.Claim();
	}
}
