/*
 * Controls one seat button in the booking grid. AssignSeatData stores the seat's data and colours
 * it. Clicks toggle selection only for bookable seats, adding or removing that data in
 * TicketsManager's shared selectedSeatList. Each toggle refreshes the proceed button's label and
 * opacity with the selection count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SeatPrefab : MonoBehaviour {

    public BookingInterface.SeatData seatData;
    /// <summary>
    /// Reset to false by every AssignSeatData, so reassigning data clears the selection colour.
    /// </summary>
    public bool selected;
    public Image seatImage;
    public Text rowText;

    public void AssignRowTitle(string rowName)
    {
        // Uppercases the row label, for example "b" becomes "B".
        rowText.text = rowName.ToUpper();
    }

    public void AssignSeatData(BookingInterface.SeatData sData)
    {
        seatData = sData;
        selected = false;
        SetImageColor();
    }

    public void SeatClicked()
    {
        GUIManager.Instance.ButtonClick();
        // The click sound plays first, then seats with status -1 (empty) or 0 (taken) ignore the
        // click.
        if (seatData.inGameSeatStatus != 1 || seatImage == null )
            return;

        selected = !selected;

        SetImageColor();

        AddRemoveToList();
            
    }

    /// <summary>
    /// manages the selected seat list depending on logic.
    /// </summary>
    void AddRemoveToList()
    {
        if (selected)
        {
            // The Contains checks keep each seat in the list at most once and make removal a no-op
            // when the seat is absent.
            if (TicketsManager.Instance.selectedSeatList.Contains(seatData) == false)
            {
                TicketsManager.Instance.selectedSeatList.Add(seatData);
            }
        }
        else
        {
            if (TicketsManager.Instance.selectedSeatList.Contains(seatData) == true)
            {
                TicketsManager.Instance.selectedSeatList.Remove(seatData);
            }
        }

        // With three seats selected the label reads "Proceed To Payment (3)" in opaque black; with
        // none it is half transparent.
        if (TicketsManager.Instance.selectedSeatList.Count > 0)
        {
            TicketsManager.Instance.proceedButtonText.color = new Color(0,0,0,1f);
            TicketsManager.Instance.proceedButtonText.text = "Proceed To Payment (" + TicketsManager.Instance.selectedSeatList.Count + ")";
        }
        else
        {
            TicketsManager.Instance.proceedButtonText.color = new Color(0, 0, 0,0.5f);
            TicketsManager.Instance.proceedButtonText.text = "Proceed To Payment ";
        }
    }

    /// <summary>
    /// Status -1 is transparent, 0 is red, and 1 is green, or purple when selected; any other
    /// status leaves the colour unchanged.
    /// </summary>
    public void SetImageColor()
    {
        //-1 empty,1 canbooked.
        if (seatData.inGameSeatStatus == -1)
        {
            seatImage.color = new Color(0, 0, 0, 0);
        }
        if(seatData.inGameSeatStatus == 0)
        {
            seatImage.color = new Color(1, 0, 0, 1);
        }
        if(seatData.inGameSeatStatus == 1)
        {
            if(selected)
            {
                // 0.5019608 is 128/255 for red and blue, which gives purple.
                seatImage.color = new Color(.5019608f, 0, .5019608f, 1);
            }
            else
            {
                seatImage.color = new Color(0, 1, 0, 1);
            }
        }
    }
}
