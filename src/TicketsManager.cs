/*
 * Runs a three-page ticket booking flow on Unity UI. After a handshake reports a movie id, it
 * requests cities, then fills a chain of city, cinema, date and time dropdowns, where each choice
 * builds the options for the next from data passed to the On...Complete callbacks.
 * GoToSeatSelection resolves the chosen show from the dropdown values, requests the seat layout
 * and parses it into seatDataGrid for SeatScroller. Proceeding to payment starts a chain of three
 * requests (hold seats, enter the hold, place the initial order), each started from the previous
 * callback. Payment then opens a URL built from the stored order ids, the summed seat prices and
 * the contact fields, which are saved to PlayerPrefs.
 */
using UnityEngine;
using easy;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using static BookingInterface;

public class TicketsManager : MonoBehaviour
{

	/// <summary>
	/// Rebuilt by OnGetCitiesComplete in the Hashtable's key order. Entry i matches city dropdown
	/// option i, or option i+1 when the "None" option is shown.
	/// </summary>
	public List<City> cityList = new List<City> ();
	/// <summary>
	/// Holds one entry per distinct cinema_id in the movies response, in first-seen order, each
	/// with its screens attached. This order matches the cinema dropdown options after the optional
	/// "None".
	/// </summary>
	public List<Cinema> cinemaList = new List<Cinema> ();
	/// <summary>
	/// Holds the distinct dateStart strings of the selected cinema's shows. Date dropdown option
	/// i+1 maps to datesList[i], because that dropdown always starts with "None".
	/// </summary>
	public List<string> datesList = new List<string>();
	/// <summary>
	/// These arrays run in parallel and are indexed by date index. Within one date, entry j of each
	/// describes the same show: its "time*screenIndex" key, its api unique show id and its ShowTime
	/// object. Time option j+1 maps to entry j.
	/// </summary>
	public List<string>[] timesListArray;
	public List<string>[] cinemaIDListArray;
	public List<string>[] showTimeListArray;
	public List<ShowTime>[] showTimeObjArray;
	/// <summary>
	/// Set by DecodeShowTimesData, then read by the seat, hold and order requests.
	/// </summary>
	public string selectedCinema;
	public string selectedShow;
	public string selectedCityId;
	public ShowTime selectedShowObj;

	/// <summary>
	/// internalOrderID comes from a successful hold and is cleared when a hold fails; finalOrderID
	/// comes from the initial order. Both go into the payment URL.
	/// </summary>
	public string internalOrderID = string.Empty;
	public string finalOrderID = string.Empty;
	/// <summary>
	/// Stored row-major: one list per seatPlan row, each cell an available, unavailable or empty
	/// gap seat.
	/// </summary>
	public List<List<SeatData>> seatDataGrid = new List<List<SeatData>> ();
	/// <summary>
	/// Its order sets the order of seat numbers sent to the API. An empty list blocks
	/// GoToProceedPayment.
	/// </summary>
	public List<SeatData> selectedSeatList = new List<SeatData> ();

	/// <summary>
	/// Width of the widest seatPlan row, counted in comma-separated pieces and recomputed for each
	/// seats response.
	/// </summary>
	private int maxLength;
	/// <summary>
	/// Incremented once for each available seat that FindAndAddSeat matches.
	/// </summary>
	public int total;

	/// <summary>
	/// Set in Awake, so the last manager to wake is the one Instance returns.
	/// </summary>
	static TicketsManager instance;
	public static TicketsManager Instance {
		get { return instance; }
	}

	public GameObject ticketsButtonMain;
	public GameObject ticketsPanel;
	public GameObject[] bookingPage;
	public GameObject errorPanel;
	public GameObject dataPanel;

	public Dropdown cinemaDropDown;
	public Dropdown dateDropDown;
	public Dropdown timeDropDown;
	public Dropdown cityDropDown;

	/// <summary>
	/// When true, the city and cinema dropdowns get a leading "None" option and their handlers
	/// subtract one from the value. The date and time dropdowns always get "None", whatever this
	/// flag says.
	/// </summary>
	public bool showNoneValue = true;

	public GameObject seatsButton;
	public GameObject loadingPanel2;
	public GameObject errorPanel2;

	public Text proceedButtonText;
	public GameObject loadingPanel3;
	public GameObject errorPanel3;
	public GameObject dataPanel3;
	public InputField mobileField;
	public InputField emailField;
	public GameObject webViewPanel;
	public Text errorText;

	void Awake ()
	{
		instance = this;
		// Subscribes before starting the handshake so that both handlers are in place when it
		// reports.
		TicketsApi.onHandShakeComplete += HandleOnHandShakeComplete;
		TicketsApi.onHandShakeFailed += TicketsApi_onHandShakeFailed;
		TicketsApi.Api.HandShake ();
	}

	void OnDisable ()
	{
		// Detaching from the static events stops a disabled manager from still receiving handshake
		// results.
		TicketsApi.onHandShakeComplete -= HandleOnHandShakeComplete;
		TicketsApi.onHandShakeFailed -= TicketsApi_onHandShakeFailed;
	}

	void HandleOnHandShakeComplete (string responce)
	{
		// Cities are requested only when the decoded response is non-null and its movieId is not
		// "000"; otherwise the flow stops here.
		Hashtable responceData = (Hashtable)JSON.JsonDecode (responce);
		if (responceData != null) {
			string movieId = (string)responceData ["movieId"];
			if (movieId != "000") {
				TicketsApi.Api.movieId = movieId;
				GetCitiesForTickets ();
			}
		}
	}

	void TicketsApi_onHandShakeFailed (string error)
	{
	}


	void Start ()
	{
		ticketsPanel.SetActive (false);
		seatsButton.SetActive (false);
		webViewPanel.SetActive (false);

		// Dims the proceed label to half-transparent black and restores the last contact details
		// saved by a payment.
		Instance.proceedButtonText.text = "Proceed To Payment ";
		proceedButtonText.color = new Color (0f, 0f, 0f, 0.5f);

		errorText.gameObject.SetActive (false);
		mobileField.text = PlayerPrefs.GetString ("payMobile", string.Empty);
		emailField.text = PlayerPrefs.GetString ("payEmail", string.Empty);
	}


	/// <summary>
	/// pageNumber is 1-based: 1 shows bookingPage[0]. All pages are hidden first so only one stays
	/// visible; a value outside 1..Length throws.
	/// </summary>
	void OpenBookingPage (int pageNumber)
	{
		errorText.gameObject.SetActive (false);
		foreach (var page in bookingPage) {
			page.SetActive (false);
		}
		bookingPage [pageNumber - 1].SetActive (true);
	}


	public void OpenTicketsMenu ()
	{
		Instance.proceedButtonText.text = "Proceed To Payment ";
		proceedButtonText.color = new Color (0f, 0f, 0f, 0.5f);
		ticketsPanel.SetActive (true);
		OpenBookingPage (1);
		// With showNoneValue true, value 0 means no city, so the dependent dropdowns are just
		// disabled. With it false, value 0 is a real city, so its movies are loaded at once.
		if (cityDropDown.value == 0) {
			ShowNothing ();
			if (!showNoneValue)
				OnCitySelect (cityDropDown);
		}
	}

	public void CloseTicketsMenu ()
	{
		ticketsPanel.SetActive (false);
		ShowNothing ();
	}

	public void GoToSeatSelection ()
	{
		Instance.proceedButtonText.text = "Proceed To Payment ";
		proceedButtonText.color = new Color (0f, 0f, 0f, 0.5f);
		// Must run before GetSeats, which reads selectedCinema and selectedShow. The old seat view
		// and selection are cleared so a previous show's seats do not remain.
		DecodeShowTimesData ();
		OpenBookingPage (2);
		loadingPanel2.SetActive (true);
		errorPanel2.SetActive (false);
		GetComponent<SeatScroller> ().ClearScrollView ();
		selectedSeatList.Clear ();
		TicketsApi.Api.GetSeats (selectedCinema, selectedShow);
	}

	public void GoToProceedPayment ()
	{
		// Sends the chosen seats as a comma-joined list; the result arrives at OnHoldSeatsComplete
		// or OnHoldSeatsFailed.
		if (selectedSeatList.Count == 0)
			return;
		OpenBookingPage (3);
		loadingPanel3.SetActive (true);
		errorPanel3.SetActive (false);
		dataPanel3.SetActive (false);
		TicketsApi.Api.GetHoldSeats (selectedCinema, selectedShow, ReturnSeatString ());
	}

	public void PayWithCreditCard ()
	{
		// Both fields need at least two characters and the email must contain '@' and '.', so
		// "a@b" fails. Contact details are saved only after this check passes.
		if (mobileField.text.Length < 2 || emailField.text.Length < 2 ||
		    !emailField.text.Contains ("@") || !emailField.text.Contains (".")) {
			errorText.gameObject.SetActive (true);
			return;
		} else
			errorText.gameObject.SetActive (false);

		// amount is the integer sum of seat prices. orderId joins the internal order id and the
		// cinema id with '_', so "X9" and cinema 4 give "X9_4" before escaping. Every user or
		// server value is escaped with EscapeDataString.
		string url = "https://www.tickets.example/payment.html?amount=" + ReturnSeatPrices () + "&orderId=" + System.Uri.EscapeDataString (internalOrderID + "_" + selectedCinema) +
		             "&internalId=" + System.Uri.EscapeDataString (finalOrderID) + "&mode=MIGS" +
		             "&email=" + System.Uri.EscapeDataString (emailField.text) + "&phone=" + System.Uri.EscapeDataString (mobileField.text);
		ShowTicketsWebView (url);
		webViewPanel.SetActive (false);
		PlayerPrefs.SetString ("payMobile", mobileField.text);
		PlayerPrefs.SetString ("payEmail", emailField.text);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Same validation, URL and saving as PayWithCreditCard; only the mode parameter differs.
	/// </summary>
	public void PayWithJazzCash ()
	{
		if (mobileField.text.Length < 2 || emailField.text.Length < 2 ||
		    !emailField.text.Contains ("@") || !emailField.text.Contains (".")) {
			errorText.gameObject.SetActive (true);
			return;
		} else
			errorText.gameObject.SetActive (false);


		string url = "https://www.tickets.example/payment.html?amount=" + ReturnSeatPrices () + "&orderId=" + System.Uri.EscapeDataString (internalOrderID + "_" + selectedCinema) +
		             "&internalId=" + System.Uri.EscapeDataString (finalOrderID) + "&mode=MWALLET" +
		             "&email=" + System.Uri.EscapeDataString (emailField.text) + "&phone=" + System.Uri.EscapeDataString (mobileField.text);
		ShowTicketsWebView (url);
		webViewPanel.SetActive (false);
		PlayerPrefs.SetString ("payMobile", mobileField.text);
		PlayerPrefs.SetString ("payEmail", emailField.text);
		PlayerPrefs.Save ();
	}

	public void CloseWebView ()
	{
		webViewPanel.SetActive (false);
	}

	/// <summary>
	/// Joins completeseatno values with commas, for example "A-1" and "A-2" give "A-1,A-2"; an
	/// empty selection gives an empty string.
	/// </summary>
	string ReturnSeatString ()
	{
		string seatString = string.Empty;
		for (int i = 0; i < selectedSeatList.Count; i++) {
			if (i == 0)
				seatString = selectedSeatList [i].completeseatno;
			else
				seatString = seatString + "," + selectedSeatList [i].completeseatno;
		}
		return seatString;
	}

	/// <summary>
	/// Parses each seatprice with int.Parse and sums them, so "300" and "250" give "550". A
	/// non-integer price such as "350.00" throws FormatException, and an empty selection gives "0".
	/// </summary>
	string ReturnSeatPrices ()
	{
		int priceVal = 0;
		for (int i = 0; i < selectedSeatList.Count; i++) {
			priceVal = priceVal + (int.Parse (selectedSeatList [i].seatprice));
		}
		return priceVal.ToString ();
	}

	public void GetCitiesForTickets ()
	{
		TicketsApi.Api.GetCity ();
	}


	void ShowTicketButtonMain ()
	{
		ticketsButtonMain.SetActive (true);
	}


	/// <summary>
	/// Disables the three dropdowns after city while movies load; ShowData later re-enables only
	/// cinema, and the later ones open as selections are made.
	/// </summary>
	void ShowLoading ()
	{
		errorPanel.SetActive (false);
		cinemaDropDown.interactable = false;
		dateDropDown.interactable = false;
		timeDropDown.interactable = false;
	}

	void ShowError ()
	{
		errorPanel.SetActive (true);
	}

	void ShowData ()
	{
		errorPanel.SetActive (false);
		if (cityDropDown.value > 0) {
			cinemaDropDown.interactable = true;
		}
	}

	/// <summary>
	/// Disables each dropdown whose predecessor sits at value 0, so an unset choice locks
	/// everything after it.
	/// </summary>
	void ShowNothing ()
	{
		errorPanel.SetActive (false);
		dataPanel.SetActive (true);
		if (cityDropDown.value == 0)
			cinemaDropDown.interactable = false;
		if (cinemaDropDown.value == 0)
			dateDropDown.interactable = false;
		if (dateDropDown.value == 0)
			timeDropDown.interactable = false;
	}

	/// <summary>
	/// Maps dropdown values back to list indices. Date and time always subtract one; cinema
	/// subtracts one only when showNoneValue is true. Example with the flag true: cinema 2, date 1,
	/// time 3 give cinemaList[1], date index 0 and time index 2.
	/// </summary>
	void DecodeShowTimesData ()
	{
		int cinemaIndex = showNoneValue ? cinemaDropDown.value - 1 : cinemaDropDown.value;
		int dateIndex = dateDropDown.value - 1;
		int timeIndex = timeDropDown.value - 1;

		string timeVal = timesListArray [dateIndex] [timeIndex];
		int screenIndex = int.Parse (timeVal.Split (new char[]{ '*' }) [1]);

		selectedCinema = cinemaList [cinemaIndex].id.ToString ();
		selectedCityId = cinemaList [cinemaIndex].cityID.ToString ();
		selectedShow = showTimeListArray [dateIndex] [timeIndex];
		selectedShowObj = showTimeObjArray [dateIndex] [timeIndex];
	}

	/// <summary>
	/// A "None" city disables the rest and returns. Otherwise the dependent dropdowns are reset to
	/// 0 and the city's movies are requested, with the reply going to OnGetMoviesComplete.
	/// </summary>
	public void OnCitySelect (Dropdown cityDropDown)
	{
		int index = cityDropDown.value;

		if (showNoneValue) {
			if (index == 0) {
				cinemaDropDown.interactable = false;
				dateDropDown.interactable = false;
				timeDropDown.interactable = false;
				return;
			} else {
				index--;
			}
		}
		ShowLoading ();
		cinemaDropDown.value = 0;
		dateDropDown.value = 0;
		timeDropDown.value = 0;
		TicketsApi.Api.GetMovies (cityList [index].id);
		CheckSeatsButtonCondition ();
	}

	public void OnCinemaSelect (Dropdown cinemaDropDown)
	{
		int index = cinemaDropDown.value;

		if (showNoneValue) {
			if (index == 0) {
				dateDropDown.interactable = false;
				timeDropDown.interactable = false;
				return;
			} else {
				index--;
			}
		}

		// Builds the dates and the per-date time arrays for this cinema before the date dropdown
		// is enabled.
		PopulateDatesData (index);
		dateDropDown.interactable = true;
		dateDropDown.value = 0;
		timeDropDown.value = 0;
		CheckSeatsButtonCondition ();
	}

	public void OnDateSelect (Dropdown dateDropDown)
	{
		int index = dateDropDown.value;
		if (showNoneValue) {
			if (index == 0) {
				timeDropDown.interactable = false;
				return;
			} else {
				index--;
			}
		}

		timeDropDown.value = 0;
		timeDropDown.interactable = true;
		// Reads dateDropDown.value itself rather than the adjusted index computed above.
		PopulateTimesData ();

		CheckSeatsButtonCondition ();
	}

	public void OnTimeSelect (Dropdown timeDropDown)
	{
		int index = timeDropDown.value;
		if (showNoneValue) {
			if (index == 0) {
				return;
			} else {
				index--;
			}
		}

		CheckSeatsButtonCondition ();
	}


	void CheckSeatsButtonCondition ()
	{
		// The seats button appears only when all four dropdown values are above zero.
		if (cityDropDown.value > 0 && cinemaDropDown.value > 0 && dateDropDown.value > 0 && timeDropDown.value > 0)
			seatsButton.SetActive (true);
		else
			seatsButton.SetActive (false);
	}

	/// <summary>
	/// w is the column and h the row, matching the grid's row-major storage.
	/// </summary>
	public SeatData GetObject (int w, int h)
	{
		return seatDataGrid [h] [w];
	}

	/// <summary>
	/// Returns the first non-empty rowname in the row, skipping gap cells, which have empty names;
	/// a row of only gaps gives an empty string.
	/// </summary>
	public string GetValidRowName (int row)
	{
		for (int i = 0; i < seatDataGrid [row].Count; i++) {
			if (seatDataGrid [row] [i].rowname.Length > 0)
				return seatDataGrid [row] [i].rowname;
		}
		return string.Empty;
	}


	//API Callbacks ------------------------------------------------------------------------------------------------


	public void OnGetCitiesComplete (string response)
	{
		// Clears the old cities and options before rebuilding; a "None" option is added first when
		// showNoneValue is set.
		cityList.Clear ();
		cityDropDown.options.Clear ();

		if (showNoneValue) {
			Dropdown.OptionData noneOption = new Dropdown.OptionData ("None");
			cityDropDown.options.Add (noneOption);
		}

		Hashtable responseData = (Hashtable)JSON.JsonDecode (response);
		if (responseData.Count > 0) {
			ShowTicketButtonMain ();
			foreach (string key in responseData.Keys) {
				City city = new City ();
				city.SetCity (key, (string)responseData [key]);
				cityList.Add (city);

				Dropdown.OptionData option = new Dropdown.OptionData (city.name);
				cityDropDown.options.Add (option);
			}
			// Setting the value to another option and back makes the Dropdown refresh its caption
			// for the new options, and each change raises onValueChanged. The setter clamps to the
			// last option, so with a single option nothing changes.
			int val = cityDropDown.value;
			cityDropDown.value = cityDropDown.value + 1;
			cityDropDown.value = val;
		}


	}

	public void OnGetCitiesFailed (string error)
	{
	}



	public void OnGetMoviesComplete (string response)
	{
		ShowData ();
		// The movies response is decoded as a list of screen records, each carrying its cinema and
		// showtimes.
		ArrayList responseData = (ArrayList)JSON.JsonDecode (response);
		PopulateData (responseData);

	}

	public void OnGetMoviesFailed (string error)
	{
		ShowError ();
	}



	/// <summary>
	/// Filled from the seats response: dataArray holds the available seat records and seatPlan
	/// holds one layout string per row.
	/// </summary>
	ArrayList dataArray = new ArrayList ();
	ArrayList allSeats = new ArrayList ();
	ArrayList seatPlan = new ArrayList ();

	public void OnGetSeatsComplete (string response)
	{
		dataArray.Clear ();
		allSeats.Clear ();
		seatPlan.Clear ();

		selectedSeatList.Clear ();

		bool pleaseReturn = false;

		// If the response is null or any of the three keys is missing or null, the lists are
		// cleared and "No Seats Available!" is shown instead of a grid.
		Hashtable responseData = (Hashtable)JSON.JsonDecode (response);

		if (responseData != null) {

			if (responseData.ContainsKey ("availableSeats") && responseData ["availableSeats"] != null) {
				dataArray = (ArrayList)responseData ["availableSeats"];
			} else {
				pleaseReturn = true;
			}

			if (responseData.ContainsKey ("seatPlan") && responseData ["seatPlan"] != null) {
				seatPlan = (ArrayList)responseData ["seatPlan"];
			} else {
				pleaseReturn = true;
			}

			if (responseData.ContainsKey ("allSeats") && responseData ["allSeats"] != null) {
				allSeats = (ArrayList)responseData ["allSeats"];
			} else {
				pleaseReturn = true;
			}

		} else {
			pleaseReturn = true;
		}

		if (pleaseReturn) {
			dataArray.Clear ();
			allSeats.Clear ();
			seatPlan.Clear ();
			errorPanel2.GetComponentInChildren<Text> (true).text = "No Seats Available!";
			errorPanel2.SetActive (true);
			loadingPanel2.SetActive (false);
			return;
		}


		maxLength = 0;

		for (int i = 0; i < seatPlan.Count; i++) {
			string[] alphas = seatPlan [i].ToString ().Split (new char[]{ ',' });
			if (alphas.Length > maxLength)
				maxLength = alphas.Length;
		}

		PopulateSeatsGrid ();
		// The first row's cell count is passed as the view's width and the row count as its
		// height.
		GetComponent<SeatScroller> ().populateScrollView (seatDataGrid [0].Count, seatDataGrid.Count);
		loadingPanel2.SetActive (false);

	}

	public void OnGetSeatsFailed (string error)
	{
		errorPanel2.GetComponentInChildren<Text> (true).text = "Connection Error!";
		errorPanel2.SetActive (true);
		loadingPanel2.SetActive (false);
	}



	public void OnHoldSeatsComplete (string response)
	{
		// On "SUCCESS", the InternalOrderId is stored and the hold is entered. On "ERROR", the
		// server's Message is shown when present. Any other status shows a generic connection
		// error.
		Hashtable responseData = (Hashtable)JSON.JsonDecode (response);
		Hashtable data = (Hashtable)responseData ["data"];
		if ((string)data ["STATUS"] == "SUCCESS") {
			internalOrderID = (string)data ["InternalOrderId"];
			TicketsApi.Api.GetEnterHoldSeats (selectedCinema, selectedShow,
				ReturnSeatString (), 
				selectedSeatList.Count.ToString (), 
				internalOrderID, selectedShowObj.dateStart, selectedShowObj.showTime);
		} else if ((string)data ["STATUS"] == "ERROR") {
			internalOrderID = string.Empty;
			if (data.ContainsKey ("Message"))
				errorPanel3.GetComponentInChildren<Text> (true).text = (string)data ["Message"];
			else
				errorPanel3.GetComponentInChildren<Text> (true).text = "Connection Error";
			errorPanel3.SetActive (true);
			dataPanel3.SetActive (false);
			loadingPanel3.SetActive (false);
		} else {
			internalOrderID = string.Empty;
			errorPanel3.GetComponentInChildren<Text> (true).text = "Connection Error";
			errorPanel3.SetActive (true);
			dataPanel3.SetActive (false);
			loadingPanel3.SetActive (false);
		}

	}

	public void OnHoldSeatsFailed (string error)
	{
		errorPanel3.GetComponentInChildren<Text> (true).text = "Connection Error";
		errorPanel3.SetActive (true);
		dataPanel3.SetActive (false);
		loadingPanel3.SetActive (false);
	}



	public void OnEnterHoldSeatsComplete (string responce)
	{
		// Places the initial order with the same seats and the show's date and time. The movie
		// name is read from the first selected seat, so the selection must be non-empty here.
		TicketsApi.Api.PostPlaceInitialOrder (selectedCinema, selectedShow,
			ReturnSeatString (), 
			selectedSeatList.Count.ToString (), 
			internalOrderID, 
			selectedShowObj.dateStart, selectedShowObj.showTime, selectedSeatList [0].moviename, ReturnSeatPrices (), selectedCityId, internalOrderID);
	}

	public void OnEnterHoldSeatsFailed (string error)
	{
		errorPanel3.GetComponentInChildren<Text> (true).text = "Connection Error";
		errorPanel3.SetActive (true);
		dataPanel3.SetActive (false);
		loadingPanel3.SetActive (false);
	}



	public void OnPlaceInitialOrderComplete (string responce)
	{
		loadingPanel3.SetActive (false);
		Hashtable responseData = (Hashtable)JSON.JsonDecode (responce);
		// The orderId must decode as an int; the cast throws otherwise. Only then does the payment
		// panel appear.
		finalOrderID = ((int)responseData ["orderId"]).ToString ();

		dataPanel3.SetActive (true);
		errorPanel3.SetActive (false);
	}

	public void OnPlaceInitialOrderFailed (string error)
	{
		errorPanel3.GetComponentInChildren<Text> (true).text = "Connection Error";
		errorPanel3.SetActive (true);
		dataPanel3.SetActive (false);
		loadingPanel3.SetActive (false);
	}


	/// <summary>
	/// seatString has the form "row_seatNo", so "B_7" gives row "B" and seat "7". A linear search
	/// of dataArray returns a fully filled seat with inGameSeatStatus 1, or an unavailable seat
	/// when nothing matches.
	/// </summary>
	SeatData FindAndAddSeat (string seatString)
	{
		string row = seatString.Split (new char[]{ '_' }) [0];
		string seatNo = seatString.Split (new char[]{ '_' }) [1];

		for (int i = 0; i < dataArray.Count; i++) {
			Hashtable seat = (Hashtable)dataArray [i];
			if ((string)seat ["rowname"] == row && (string)seat ["seatno"] == seatNo) {
				total++;
				SeatData seatData = new SeatData {
					rowname = (string)seat ["rowname"],
					seatno = (string)seat ["seatno"],
					completeseatno = (string)seat ["completeseatno"],
					Newseatprice = (string)seat ["Newseatprice"],
					seatprice = (string)seat ["seatprice"],
					date = (string)seat ["date"],
					moviename = (string)seat ["moviename"],
					movietime = (string)seat ["movietime"],
					SeatNameLabel = (string)seat ["SeatNameLabel"],
					Category = (string)seat ["Category"],
					seatType = (string)seat ["seatType"],
					seatStatus = (string)seat ["seatStatus"],
					seatTypeId = (int)seat ["seatTypeId"],
					seatStatusId = (int)seat ["seatStatusId"],
					movietypeid = (int)seat ["movietypeid"],
					movietypename = (string)seat ["movietypename"],
					inGameSeatStatus = 1
				};

				return seatData;
			}
		}

		return AddUnAvailableSeat (seatString);
	}

	/// <summary>
	/// Builds a seat with inGameSeatStatus 0 and no price or movie data, so "B_7" gets
	/// completeseatno "*-*-*-B-7".
	/// </summary>
	SeatData AddUnAvailableSeat (string seatString)
	{
		string row = seatString.Split (new char[]{ '_' }) [0];
		string seatNo = seatString.Split (new char[]{ '_' }) [1];

		SeatData seat = new SeatData {
			rowname = row,
			seatno = seatNo,
			completeseatno = "*-*-*-" + row + "-" + seatNo,
			Newseatprice = string.Empty,
			date = string.Empty,
			moviename = string.Empty,
			movietime = string.Empty,
			SeatNameLabel = string.Empty,
			Category = string.Empty,
			seatType = string.Empty,
			seatStatus = string.Empty,
			seatTypeId = -1,
			seatStatusId = -1,
			movietypeid = -1,
			movietypename = string.Empty,
			inGameSeatStatus = 0
		};
		return seat;
	}

	/// <summary>
	/// A gap cell: inGameSeatStatus -1 and an empty rowname, which GetValidRowName skips.
	/// </summary>
	SeatData AddEmptySeat ()
	{
		SeatData seat = new SeatData {
			rowname = string.Empty,
			seatno = string.Empty,
			completeseatno = string.Empty,
			Newseatprice = string.Empty,
			date = string.Empty,
			moviename = string.Empty,
			movietime = string.Empty,
			SeatNameLabel = string.Empty,
			Category = string.Empty,
			seatType = string.Empty,
			seatStatus = string.Empty,
			seatTypeId = -1,
			seatStatusId = -1,
			movietypeid = -1,
			movietypename = string.Empty,
			inGameSeatStatus = -1
		};
		return seat;
	}

	/// <summary>
	/// Each seatPlan row is split on 'a' into pieces. "[B_7]__" adds seat B_7 and then one empty
	/// cell per character after ']' (two here). "[B_7]" adds only the seat, "___" adds three empty
	/// cells, and any other piece adds nothing.
	/// </summary>
	void PopulateSeatsGrid ()
	{
		seatDataGrid.Clear ();
		for (int i = 0; i < seatPlan.Count; i++) {
			string[] cells = seatPlan [i].ToString ().Split (new char[]{ 'a' });
			List<SeatData> seatRow = new List<SeatData> ();
			foreach (var item in cells) {
				if (item.Contains ("]_")) {
					string seatString = item.Split (new char[]{ ']' }) [0];
					string gaps = item.Split (new char[]{ ']' }) [1];
					// Drops the leading '[' so that "[B_7" becomes "B_7".
					seatString = seatString.Substring (1, seatString.Length - 1);
					seatRow.Add (FindAndAddSeat (seatString));

					for (int gapCount = gaps.Length, j = 0; j < gapCount; j = j + 1) {
						seatRow.Add (AddEmptySeat ());
					}

				} else if (item.Contains ("[")) {
					string seatString = item.Split (new char[]{ ']' }) [0];
					seatString = seatString.Substring (1, seatString.Length - 1);
					seatRow.Add (FindAndAddSeat (seatString));
				} else if (item.Contains ("_") && !item.Contains ("[") && !item.Contains ("]")) {
					for (int gapCount = item.Length, j = 0; j < gapCount; j = j + 1) {
						seatRow.Add (AddEmptySeat ());
					}
				}
			}
			seatDataGrid.Add (seatRow);
		}
	}



	/// <summary>
	/// The first pass keeps one Cinema per cinema_id in first-seen order, so index i in
	/// cinemaIDsList matches cinemaList[i]. The second pass builds each Screen with its ShowTimes
	/// and attaches it to its cinema through that index.
	/// </summary>
	void PopulateData (ArrayList responseData)
	{
		List<int> cinemaIDsList = new List<int> ();
		cinemaList.Clear ();
		for (int i = 0; i < responseData.Count; i++) {

			Hashtable screenData = (Hashtable)responseData [i];
			if (!cinemaIDsList.Contains ((int)screenData ["cinema_id"])) {
				cinemaIDsList.Add ((int)screenData ["cinema_id"]);

				Hashtable cinemaData = (screenData ["cinemas"] as Hashtable);

				Cinema cinemaObj = new Cinema ();
				cinemaObj.id = (int)cinemaData ["id"];
				cinemaObj.name = (string)cinemaData ["name"];
				cinemaObj.cityID = (int)cinemaData ["city_id"];
				cinemaObj.cityName = (string)cinemaData ["city_name"];
				cinemaObj.address = (string)cinemaData ["address"];
				cinemaObj.phone = (string)cinemaData ["phone"];
				cinemaObj.email = (string)cinemaData ["email"];
				cinemaList.Add (cinemaObj);
			}
		}

		for (int i = 0; i < responseData.Count; i++) {
			Hashtable screenData = (Hashtable)responseData [i];

			BookingInterface.Screen screen = new BookingInterface.Screen ();
			screen.id = (int)screenData ["id"];
			screen.screen = (string)screenData ["screen"];
			screen.movieID = (int)screenData ["movie_id"];
			screen.cinemaID = (int)screenData ["cinema_id"];
			ArrayList timesList = screenData ["showtimes"] as ArrayList;

			for (int b = 0; b < timesList.Count; b++) {
				Hashtable showTimeData = timesList [b] as Hashtable;

				ShowTime time = new ShowTime ();

				time.id = (int)showTimeData ["id"];
				time.showID = (int)showTimeData ["show_id"];
				time.movieID = (int)showTimeData ["movie_id"];
				time.showTime = (string)showTimeData ["showtime"];
				time.dateStart = (string)showTimeData ["date_start"];
				time.dateEnd = (string)showTimeData ["date_end"];
				time.apiUniqueShowID = (string)showTimeData ["api_unique_show_id"];
				screen.showsList.Add (time);

			}

			int index = cinemaIDsList.IndexOf (screen.cinemaID);
			cinemaList [index].screensList.Add (screen);
		}

		cinemaDropDown.options.Clear ();
		if (showNoneValue) {
			Dropdown.OptionData noneOption = new Dropdown.OptionData ("None");
			cinemaDropDown.options.Add (noneOption);
		}
		foreach (var cinema in cinemaList) {
			Dropdown.OptionData option = new Dropdown.OptionData (cinema.name);
			cinemaDropDown.options.Add (option);
		}

		// Same value nudge as for cities, so the cinema dropdown shows a caption for its new
		// options.
		int val = cinemaDropDown.value;
		cinemaDropDown.value = cinemaDropDown.value + 1;
		cinemaDropDown.value = val;
	}


	/// <summary>
	/// Dates are grouped by exact dateStart string. Each time key is "showTime*screenIndex", so
	/// 19:30 on screens 0 and 1 stays as two entries, "19:30*0" and "19:30*1". A repeat of the same
	/// time on the same screen and date keeps only the first show's id and object.
	/// </summary>
	void PopulateDatesData (int cinemaIndex)
	{
		dateDropDown.options.Clear ();

		datesList.Clear ();

		Dropdown.OptionData noneOption = new Dropdown.OptionData ("None");
		dateDropDown.options.Add (noneOption);

		foreach (var screen in cinemaList[cinemaIndex].screensList) {
			foreach (var showTime in screen.showsList) {
				if (!datesList.Contains (showTime.dateStart)) {
					datesList.Add (showTime.dateStart);
				}
			}
		}

		// All three arrays are sized by the date count so that the same date index can be used in
		// each.
		timesListArray = new List<string>[datesList.Count];
		showTimeListArray = new List<string>[datesList.Count];
		showTimeObjArray = new List<ShowTime>[datesList.Count];

		for (int i = 0; i < datesList.Count; i++) {
			string date = datesList [i];
			Dropdown.OptionData option = new Dropdown.OptionData (date);
			dateDropDown.options.Add (option);

			timesListArray [i] = new List<string> ();
			showTimeListArray [i] = new List<string> ();
			showTimeObjArray [i] = new List<ShowTime> ();
		}

		int screenIndex = 0;
		foreach (var screen in cinemaList[cinemaIndex].screensList) {
			foreach (var showTime in screen.showsList) {
				int index = datesList.IndexOf (showTime.dateStart);
				string timeVal = showTime.showTime + "*" + screenIndex;
				if (!timesListArray [index].Contains (timeVal)) {
					timesListArray [index].Add (timeVal);
					showTimeListArray [index].Add (showTime.apiUniqueShowID);
					showTimeObjArray [index].Add (showTime);
				}
			}
			screenIndex = screenIndex + 1;
		}
	}

	/// <summary>
	/// Option labels drop the "*screenIndex" suffix, so the same time on two screens shows twice
	/// with the same label; each option's position still maps to its own entry in the per-date
	/// arrays.
	/// </summary>
	void PopulateTimesData ()
	{
		timeDropDown.options.Clear ();
		Dropdown.OptionData noneOption = new Dropdown.OptionData ("None");
		timeDropDown.options.Add (noneOption);
		foreach (var time in timesListArray[dateDropDown.value - 1]) {
			string times = time.Split (new char[]{ '*' }) [0];

			Dropdown.OptionData option = new Dropdown.OptionData (times);
			timeDropDown.options.Add (option);
		}
	}

	/// <summary>
	/// Hands the URL to Application.OpenURL, which opens it outside the app.
	/// </summary>
	void ShowTicketsWebView (string _url)
	{
		Application.OpenURL(_url);
	}

}
