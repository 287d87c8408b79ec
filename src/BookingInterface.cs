/*
 * Declares serializable data shapes for cinema booking. A cinema holds a list of screens, each
 * screen holds a list of show times, and there is also a flat seat record and a simple city
 * id/name pair. GetInstance lazily creates one shared BookingInterface. The classes carry no logic
 * beyond constructors that create empty lists, so those lists start non-null.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;

using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using I2.Loc;

public class BookingInterface : MonoBehaviour
{

	private BookingInterface ()
	{
	}

	public static BookingInterface GetInstance {
		get {

			if (instance == null) {
				GameObject go = new GameObject ();
				DontDestroyOnLoad (go);
				instance = go.AddComponent<BookingInterface> ();
			}
			return instance;
		}
	}

	private static BookingInterface instance = null;


	#region cities


	[System.Serializable]
	public class City
	{
		public string id;
		public string name;

		public City ()
		{
		}


		/// <summary>
		/// Sets the id and the name together in one call.
		/// </summary>
		public void SetCity (string cid, string cname)
		{
			this.id = cid;
			this.name = cname;
		}

	}


	#endregion


	#region cinemas

	[System.Serializable]
	public class Cinema
	{
		public int id;
		public string name;
		public int cityID;
		public string cityName;
		public string address;
		public string phone;
		public string email;
		public List<Screen> screensList;

		public Cinema ()
		{
			// Created here so screens can be added without a null check.
			screensList = new List<Screen> ();
		}
	}


	#endregion



	#region screens

	[System.Serializable]
	public class Screen
	{
		public int id;
		public string screen;
		public int cinemaID;
		public int movieID;


		public List<ShowTime> showsList;

		public Screen ()
		{
			// Created here so show times can be added without a null check.
			showsList = new List<ShowTime> ();
		}



	}



	#endregion



	#region ShowTiming

	[System.Serializable]
	public class ShowTime
	{
		public int id;
		public int movieID;
		public int showID;
		public string dateStart;
		public string dateEnd;
		public string showTime;
		public string apiUniqueShowID;
	}


	#endregion


	#region Seat Data getting

	[Serializable]
	public class SeatData
	{
		public string rowname;
		public string seatno;
		public string completeseatno;
		public string seatprice;
		public string Newseatprice;
		public string date;
		public string moviename;
		public string movietime;
		public string SeatNameLabel;
		public string Category;
		public string seatType;
		public string seatStatus;
		public int seatTypeId;
		public int seatStatusId;
		public int movietypeid;
		public string movietypename;

		/// <summary>
		/// Kept apart from seatStatus and seatStatusId, and starts at -1 until it is assigned.
		/// </summary>
		public int inGameSeatStatus = -1;


	}

	#endregion



}
