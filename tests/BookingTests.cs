// The cinema ticket booking (issue 8), typed into the start command with the stand-in servers running, and the rules
// it rests on: the seat plan's parsing and the paid total.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BookingTests
{
	// Northport, Harbour Cinema, the first day, 15:00 (Screen 2), then the seat map: 8 seats a row, B2 taken.
	static readonly string[] ChooseShow = { "wait 4", "click TicketsManager.OpenTicketsMenu", "click cityDropDown.set_value 2", "click TicketsManager.OnCitySelect cityDropDown",
		"wait 0.5", "click cinemaDropDown.set_value 1", "click TicketsManager.OnCinemaSelect cinemaDropDown", "click dateDropDown.set_value 1",
		"click TicketsManager.OnDateSelect dateDropDown", "click timeDropDown.set_value 2", "click TicketsManager.OnTimeSelect timeDropDown", "screen",
		"click TicketsManager.GoToSeatSelection", "wait 0.5" };

	[Fact]
	public void BookingFlowHoldsSeatsPlacesTheOrderAndOpensThePayment()
	{
		using (new Server())
		{
			string data = Play.NewDataFolder();
			string first = Play.RunIn(data, ChooseShow.Concat(new[] { "click Seat(Clone)[0].SeatClicked", "click Seat(Clone)[10].SeatClicked", "click Seat(Clone)[24].SeatClicked",
				"screen", "click TicketsManager.GoToProceedPayment", "wait 0.5", "click mobileField.set_text 03001234567", "click emailField.set_text me@mail.example",
				"click TicketsManager.PayWithCreditCard", "click TicketsManager.GoToProceedPayment", "wait 0.5", "screen" }).ToArray());
			string[] s = Play.Screens(first);
			Assert.Contains("ticketsButtonLabel: Book Tickets", s[0]);
			Assert.Contains("Label: Northport\nLabel: Harbour Cinema\nLabel: " + DateTime.UtcNow.ToString("yyyy-MM-dd") + "\nLabel: 15:00", s[0]);
			Assert.Contains("seatsButtonLabel: Select Seats", s[0]);
			// A1 and D1 (600 + 900); the taken B2 can't be chosen.
			Assert.Contains("rowText: D", s[1]);
			Assert.Contains("proceedButtonText: Proceed To Payment (2)", s[1]);
			Assert.Contains("OpenURL: https://www.tickets.example/payment.html?amount=1500&orderId=IO1001_31&internalId=5001&mode=MIGS&email=me%40mail.example&phone=03001234567", first);
			// The same seats held again: the server refuses, the error panel says why.
			Assert.Contains("errorPanel3Text: Seat A1 is no longer available", s[2]);

			// Next time A1 is booked; A2 makes a new order, and the phone and e-mail are filled in.
			string second = Play.RunIn(data, ChooseShow.Concat(new[] { "click Seat(Clone)[0].SeatClicked", "click Seat(Clone)[1].SeatClicked", "screen",
				"click TicketsManager.GoToProceedPayment", "wait 0.5", "screen", "click TicketsManager.PayWithJazzCash" }).ToArray());
			s = Play.Screens(second);
			Assert.Contains("proceedButtonText: Proceed To Payment (1)", s[1]);
			Assert.Contains("Text: 03001234567\nText: me@mail.example", s[2]);
			Assert.Contains("amount=600&orderId=IO1002_31&internalId=5002&mode=MWALLET", second);
		}
	}

	static string Seat(string row, string no, int price)
	{
		return "{\"rowname\":\"" + row + "\",\"seatno\":\"" + no + "\",\"completeseatno\":\"9-S-1-" + row + "-" + no + "\",\"seatprice\":\"" + price +
			"\",\"seatTypeId\":1,\"seatStatusId\":1,\"movietypeid\":1}";
	}

	// A2 and B3 are taken; "__" and "_" are gaps.
	static readonly string Seats = "{\"seatPlan\":[\"[A_1]a[A_2]__a[A_3]\",\"_a[B_1]a[B_2]a[B_3]a_\"],\"allSeats\":[],\"availableSeats\":[" +
		string.Join(",", Seat("A", "1", 600), Seat("A", "3", 600), Seat("B", "1", 900), Seat("B", "2", 900)) + "]}";

	// The menu, in this process, with the seat map of Seats open (no server: the handshake fails).
	static Game SeatMap()
	{
		Game game = new Game(Play.NewDataFolder(), Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
		SceneManager.LoadScene("Menu 1");
		game.Do("wait 0.1");
		TicketsManager.Instance.OnGetSeatsComplete(Seats);
		return game;
	}

	[Fact]
	public void SeatPlanRowsKeepTheirGapsAndTakenSeats()
	{
		Game game = SeatMap();
		try
		{
			TicketsManager m = TicketsManager.Instance;
			Assert.Equal(new[] { "1 0 -1 -1 1", "-1 1 1 0 -1" }, m.seatDataGrid.Select(r => string.Join(" ", r.Select(d => d.inGameSeatStatus))));
			Assert.Equal("9-S-1-A-3", m.GetObject(4, 0).completeseatno);
			Assert.Equal("*-*-*-A-2", m.GetObject(1, 0).completeseatno);
			Assert.Equal("B", m.GetValidRowName(1));
			// A title and five seats a row.
			SeatScroller map = m.GetComponent<SeatScroller>();
			Assert.Equal(12, map.scrollItems.Count);
			Assert.Equal(6, map.contentRect.GetComponent<GridLayoutGroup>().constraintCount);
			m.OnGetSeatsComplete("{\"availableSeats\":[]}");
			Assert.True(m.errorPanel2.activeSelf);
			Assert.Equal("No Seats Available!", m.errorPanel2.GetComponentInChildren<Text>(true).text);
		}
		finally
		{
			game.Do("quit");
		}
	}

	[Fact]
	public void SelectedSeatsSetTheProceedCountAndThePaidTotal()
	{
		Game game = SeatMap();
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		try
		{
			TicketsManager m = TicketsManager.Instance;
			SeatPrefab[] cells = m.GetComponent<SeatScroller>().scrollItems.ToArray();
			// A1, A2 (taken), a gap, A3, B1, then A3 again (off).
			foreach (int i in new[] { 1, 2, 3, 5, 8, 5 })
				cells[i].SeatClicked();
			Assert.Equal("Proceed To Payment (2)", m.proceedButtonText.text);
			m.mobileField.text = "03001234567";
			m.emailField.text = "me@mail";
			Console.SetOut(printed);
			m.PayWithCreditCard();
			Assert.True(m.errorText.gameObject.activeSelf);
			m.emailField.text = "me@mail.example";
			m.PayWithCreditCard();
			Assert.Contains("amount=1500&", printed.ToString());
			Assert.Single(printed.ToString().Split('\n'), l => l.StartsWith("OpenURL"));
		}
		finally
		{
			Console.SetOut(console);
			game.Do("quit");
		}
	}
}
