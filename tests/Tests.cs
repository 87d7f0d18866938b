using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Jobs {
	public Jobs () { PlayerPrefs.Path = Path.GetTempFileName (); }

	[Fact]
	public void DifficultyButtonsStoreDaysAndShowTheirPanel () {
		GameTypeMain g = null;
		Engine.Scenes = new (string, Action)[] { ("MainMenu", () => {
			g = new GameObject ("GameTypePanel").AddComponent<GameTypeMain> ();
			g.DiscPanel = new[] { new GameObject ("0"), new GameObject ("1"), new GameObject ("2") };
			foreach (var p in g.DiscPanel) p.SetActive (false);
		}) };
		Engine.Load ("MainMenu");
		foreach (var (click, days, panel) in new (Action, int, int)[] { (g.BtnHard, 2, 0), (g.BtnNormal, 3, 1), (g.BtnEasy, 4, 2) }) {
			click ();
			Assert.Equal (days, Preferences.Instance.Days);
			Assert.Equal (new[] { 0, 1, 2 }.Select (i => i == panel), g.DiscPanel.Select (p => p.activeSelf));
		}
	}
}
