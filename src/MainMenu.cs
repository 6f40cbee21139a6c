/*
 * Each mode button in the main menu stores a game type in Controller.gameType and calls StartGame.
 * StartGame plays a click, swaps the buttons for the loading group, and after 0.2 seconds loads
 * the gameplay scene asynchronously. Escape quits the app.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
	public GameObject buttons;
	public GameObject loadingGroup;
	public AudioSource buttonClick;
	
	void Start ()
	{
	
	}

	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit ();
		}
	}

	public void BarrelsPressed()
	{
		Controller.gameType = Constants.GameType.kGameBarrels;
		StartGame();
	}
	
	public void HelicoptersPressed()
	{
		Controller.gameType = Constants.GameType.kGameHelicopters;
		StartGame();
	}

	public void PlanesPressed()
	{
		Controller.gameType = Constants.GameType.kGamePlanes;
		StartGame();
	}

	public void ScorePressed()
	{
		Controller.gameType = Constants.GameType.kGameScore;
		StartGame();
	}
	
	public void FreePlayPressed()
	{
		Controller.gameType = Constants.GameType.kGameFree;
		StartGame();
	}
	
	public void PracticePressed()
	{
		Controller.gameType = Constants.GameType.kGamePractice;
		StartGame();
	}
	
	private void StartGame()
	{
		buttonClick.Play();
		buttons.SetActive(false);
		loadingGroup.SetActive(true);
		// Invoke looks up ChangeScene by name, so renaming that method stops this call from
		// working.
		Invoke ("ChangeScene", 0.2f);
	}
	
	private void ChangeScene()
	{
		// Frees assets that are no longer referenced before the new scene loads.
		Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync("GamePlayScene");
	}
}
