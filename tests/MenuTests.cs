using ChartboostSDK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	/// Loads a scene the way the program does and runs its first frames.
	public static void Scene(int level){
		Application.buildScene = Scenes.Build;
		Application.LoadLevel(level);
		Application.Run(0.1f);
	}
	public static string Text(string name){ return GameObject.Find(name).GetComponent<Text>().text; }
}

public class MenuTests {
	[Fact]
	public void MenuShowsTheRecordAsksForAnAdRatesAndStartsTheGame(){
		PlayerPrefs.SetInt("best", 7);
		Play.Scene(0);
		Assert.Equal(" Your  best:  7", Play.Text("best"));
		Assert.Contains(CBLocation.MainMenu, Chartboost.asked);

		Program.Command("click Rate");
		Assert.StartsWith("https://play.google.com/store/", Application.openedURL);
		Program.Command("click Start");
		Program.Command("wait 0.1");
		Assert.Null(GameObject.Find("best"));
		Assert.NotNull(Object.FindObjectOfType<PlayerController>());
	}
}
