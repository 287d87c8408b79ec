/*
 * The game's client for the cinema booking service. The handshake names the movie on sale (its answer goes to
 * onHandShakeComplete, a failure to onHandShakeFailed); then it asks for the cities, the cinemas with their
 * screens and show times in a city, a show's seats, holds seats and places the order. Each answer goes to
 * TicketsManager.Instance's On…Complete with the response text, or its On…Failed with the error. The requests
 * run on a GameObject of the current scene, so a scene change drops any still pending.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class TicketsApi : MonoBehaviour
{

	private const string URL = "http://tickets.example/api/";

	public static event Action<string> onHandShakeComplete;
	public static event Action<string> onHandShakeFailed;

	public string movieId = string.Empty;

	private static TicketsApi api = null;

	public static TicketsApi Api {
		get {
			if (api == null) {
				api = new GameObject ("TicketsApi").AddComponent<TicketsApi> ();
			}
			return api;
		}
	}

	public void HandShake ()
	{
		StartCoroutine (Request ("handshake", null, r => {
			if (onHandShakeComplete != null)
				onHandShakeComplete (r);
		}, e => {
			if (onHandShakeFailed != null)
				onHandShakeFailed (e);
		}));
	}

	public void GetCity ()
	{
		TicketsManager m = TicketsManager.Instance;
		StartCoroutine (Request ("cities?movieId=" + Uri.EscapeDataString (movieId), null, m.OnGetCitiesComplete, m.OnGetCitiesFailed));
	}

	public void GetMovies (string cityId)
	{
		TicketsManager m = TicketsManager.Instance;
		StartCoroutine (Request ("movies?cityId=" + Uri.EscapeDataString (cityId) + "&movieId=" + Uri.EscapeDataString (movieId), null, m.OnGetMoviesComplete, m.OnGetMoviesFailed));
	}

	public void GetSeats (string cinemaId, string showId)
	{
		TicketsManager m = TicketsManager.Instance;
		StartCoroutine (Request ("seats?" + Form ("cinemaId", cinemaId, "showId", showId), null, m.OnGetSeatsComplete, m.OnGetSeatsFailed));
	}

	// seats: the seats' complete numbers, comma separated.
	public void GetHoldSeats (string cinemaId, string showId, string seats)
	{
		TicketsManager m = TicketsManager.Instance;
		StartCoroutine (Request ("holdSeats", Form ("cinemaId", cinemaId, "showId", showId, "seats", seats), m.OnHoldSeatsComplete, m.OnHoldSeatsFailed));
	}

	public void GetEnterHoldSeats (string cinemaId, string showId, string seats, string count, string internalOrderId, string date, string time)
	{
		TicketsManager m = TicketsManager.Instance;
		StartCoroutine (Request ("enterHoldSeats", Form ("cinemaId", cinemaId, "showId", showId, "seats", seats, "count", count, "internalOrderId", internalOrderId, "date", date, "time", time),
			m.OnEnterHoldSeatsComplete, m.OnEnterHoldSeatsFailed));
	}

	public void PostPlaceInitialOrder (string cinemaId, string showId, string seats, string count, string internalOrderId, string date, string time, string movieName, string amount, string cityId, string reference)
	{
		TicketsManager m = TicketsManager.Instance;
		StartCoroutine (Request ("placeInitialOrder", Form ("cinemaId", cinemaId, "showId", showId, "seats", seats, "count", count, "internalOrderId", internalOrderId, "date", date, "time", time,
			"movieName", movieName, "amount", amount, "cityId", cityId, "reference", reference), m.OnPlaceInitialOrderComplete, m.OnPlaceInitialOrderFailed));
	}

	// Name and value pairs as URL-encoded form text.
	string Form (params string[] pairs)
	{
		StringBuilder form = new StringBuilder ();
		for (int i = 0; i < pairs.Length; i += 2) {
			form.Append (i == 0 ? "" : "&").Append (pairs [i]).Append ('=').Append (Uri.EscapeDataString (pairs [i + 1] ?? string.Empty));
		}
		return form.ToString ();
	}

	// A GET, or a POST of the form when there is one.
	IEnumerator Request (string path, string form, Action<string> complete, Action<string> failed)
	{
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("Content-Type", "application/x-www-form-urlencoded");
		WWW www = form == null ? new WWW (URL + path) : new WWW (URL + path, Encoding.UTF8.GetBytes (form), headers);
		yield return www;
		if (string.IsNullOrEmpty (www.error)) {
			complete (www.text);
		} else {
			failed (www.error);
		}
	}
}
