// The older campaign menu, a mission's surroundings and the debug tools (issue 14), driven by the host's commands in this
// process, with what the game printed and the state of its objects checked.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

public class LegacyTests
{
	// The host on a new data folder holding the prefs ("key=int"), for a player who has been through the first run.
	sealed class Session : IDisposable
	{
		public readonly Game Game;
		readonly TextWriter console = Console.Out;
		readonly StringWriter output = new StringWriter();

		public Session(params string[] prefs)
		{
			string data = Play.NewDataFolder();
			File.WriteAllLines(Path.Combine(data, "PlayerPrefs.txt"), new[] { "firstTimeLanguage=1", "firstTimeLoaded=1" }.Concat(prefs).Select(p => p.Replace("=", "\tint\t")));
			Console.SetOut(output);
			Game = new Game(data, Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Table"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToArray());
		}

		// A mission's scene as the menu leaves it (heroic, out of training, a knife in hand).
		public static Session Mission()
		{
			Session s = new Session();
			s.Do("set GameState.currentGameMode Heroic", "set GameState.isInTutorial False", "set GameState.currentMission k_JungleDay_Easy",
				"set GameState.primaryWeapon Knife", "set GameState.secondaryWeapon M1911", "load GamePlay4");
			return s;
		}

		public string Do(params string[] commands)
		{
			output.GetStringBuilder().Clear();
			foreach (string c in commands)
				Game.Do(c);
			return output.ToString();
		}

		public void Dispose()
		{
			Do("quit");
			Console.SetOut(console);
		}
	}

	static GameObject Named(string name)
	{
		return Loop.Objects.First(g => g.name == name);
	}

	static string Texture(string name)
	{
		return Named(name).GetComponent<GUITexture>().texture.name;
	}

	static string State(string name)
	{
		return new[] { "Compaign2incoming", "Compaign2outgoing", "SettingIncomeAnimation", "SettingOutGoingnimation" }
			.FirstOrDefault(s => Named(name).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(s));
	}

	[Fact]
	public void OlderMenuSwitchesCampaignTabsOpensSavedSlotsAndSavesItsSettings()
	{
		using (Session s = new Session("campaign2Completed=3"))
		{
			s.Game.Start();
			s.Do("wait 4");
			// The older menu is switched off in the menu; switched on, it starts on campaign 1 and the play view.
			Named("OldMenu").SetActive(true);
			string started = s.Do("wait 0.1", "prefs");
			Campaign2_Unlock campaign2 = Named("compaign2Levels").GetComponent<Campaign2_Unlock>();
			Assert.True(campaign2.unlocked[2].activeSelf);
			Assert.False(campaign2.unlocked[3].activeSelf);
			Assert.True(campaign2.locked[3].activeSelf);
			Assert.Contains("campaign8Completed = 1", started);
			Assert.Equal("hoverTex", Texture("Compaign1"));
			Assert.Equal("LockedTex", Texture("Compaign3"));

			// Campaign 2's tab: its levels come in; the settings button: they go out and the settings come in.
			Assert.Contains("Sound: btnClick", s.Do("send Compaign2 OnMouseDown"));
			Assert.Equal("hoverTex", Texture("Compaign2"));
			Assert.Equal("normalTex", Texture("Compaign1"));
			Assert.Equal("Compaign2incoming", State("compaign2Levels"));
			// Campaign 3 is still locked (campaign 2 at 3): its tab does nothing.
			s.Do("send Compaign3 OnMouseDown");
			Assert.Equal("Compaign2incoming", State("compaign2Levels"));
			s.Do("send Settings OnMouseDown");
			Assert.Equal("Compaign2outgoing", State("compaign2Levels"));
			Assert.Equal("SettingIncomeAnimation", State("OldSettings"));
			Assert.Equal("activetexture", Texture("Settings"));
			Assert.Equal("normaltexture", Texture("PlayBtn"));

			// The sound, music and graphics buttons flip and save their settings; the music stops.
			string saved = s.Do("send Sound OnMouseDown", "send Music OnMouseDown", "send Graphics OnMouseDown", "prefs");
			Assert.Contains("soundfx = 2", saved);
			Assert.Contains("music = 2", saved);
			Assert.Contains("Quality = 1", saved);
			Assert.Equal("OffTexture", Texture("Music"));
			Assert.False(Named("bgmusic").activeSelf);

			// The panel's closing event slides the settings out; play goes back to campaign 1.
			s.Do("send OldSettings RemoveSettingg");
			Assert.Equal("SettingOutGoingnimation", State("OldSettings"));
			s.Do("send PlayBtn OnMouseDown");
			Assert.Equal("activetexture", Texture("PlayBtn"));
			Assert.Equal("hoverTex", Texture("Compaign1"));
			Assert.Contains("OpenURL: ", s.Do("send MoreGames OnMouseDown"));
		}
	}

	[Fact]
	public void TheMenuMusicStartsItsClipOnce()
	{
		using (Session s = new Session("music=1"))
		{
			s.Game.Start();
			s.Do("wait 4");
			// The source holds the music as the scene gives it; stopped, it starts again once.
			AudioSource source = Named("bgmusic").GetComponent<AudioSource>();
			source.clip = Named("bgmusic").GetComponent<bgmusic>().bgmusicaud;
			source.Stop();
			Assert.Single(s.Do("wait 0.1").Split('\n'), l => l == "Sound: bgmusicaud");
		}
	}

	[Fact]
	public void MissionSurroundingsFollowSpinFaceTheCameraExpireRefreshAndRainStopsUnderTheRoof()
	{
		using (Session s = Session.Mission())
		{
			int probeRenders = Named("Probe").GetComponent<ReflectionProbe>().RenderProbe();
			s.Do("wait 5");
			Transform player = Named("Player").transform;
			player.position = new Vector3(40f, 0f, 40f);
			string underRoof = s.Do("wait 1");
			// The rain and the shadow follow the player; under the roof the rain stops.
			Assert.Equal(new Vector3(40f, 0.75f, 40f), Named("Rain").transform.position);
			Assert.Equal(new Vector3(40f, 0f, 40f), Named("Shadow").transform.position);
			Assert.False(Named("rainObj").activeSelf);
			Assert.Contains("Chatt", underRoof);
			// The pickup spun 600 degrees in 6 s (its label keeps its rotation); the sign faces the camera.
			Assert.InRange(Named("Pickup").transform.eulerAngles.y, 239f, 241f);
			Assert.Equal(Quaternion.identity, Named("PickupLabel").transform.rotation);
			Assert.True(Vector3.Angle(Named("Signboard").transform.forward, Camera.main.transform.forward) < 0.1f);
			// A touch knocks the barrel over.
			s.Do("send Barrel OnMouseDown");
			Assert.True(Named("Barrel").GetComponent<Rigidbody>().useGravity);

			// The smoke goes out after 7 s, the shell goes away after 10 s; the probe was rendered every second.
			s.Do("wait 4.5");
			Assert.False(Named("Smoke").activeSelf);
			Assert.DoesNotContain(Loop.Objects, g => g.name == "Shell");
			Assert.InRange(Named("Probe").GetComponent<ReflectionProbe>().RenderProbe() - probeRenders, 11, 12);
			// The rain toggle switches the rain (and its detection) off.
			s.Do("click rainToggle.Toggle");
			Assert.False(Named("Rain").GetComponent<ChattDetector>().doDetect);
		}
	}

	[Fact]
	public void DebugToolsCountFramesAndPrintPressedKeys()
	{
		using (Session s = Session.Mission())
		{
			string shown = s.Do("wait 2", "key F1", "screen");
			Assert.Contains("KeyCode down: F1\n", shown);
			Assert.Contains("GUI: Last Key Pressed = F1\n", shown);
			// 30 frames a second of game time, as the enemies' bullets read it.
			Assert.InRange(HUDFPS.Instance.fps, 29.5f, 30.5f);
		}
	}
}
