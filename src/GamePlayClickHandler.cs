/*
 * Forwards UI button clicks to the scene's GameController through SharedController for repair,
 * reset, camera, pause, resume, restart and quit. The more-games button goes directly to
 * AdManager.ShowInterstitial(true).
 */
using UnityEngine;

public class GamePlayClickHandler : MonoBehaviour {

	#region Unity Events

	// Use this for initialization
	void Start () {
	
	}

	#endregion

	#region Click Events

	public void ResetPressed() {
		GameController.SharedController().ResetPressed();
	}

	public void ChangeCameraAngle() {
		GameController.SharedController().ChangeCamera();
	}

	public void RepairPressed() {
		GameController.SharedController().RepairCar();
	}

	public void PausePressed() {
		GameController.SharedController().PauseGame(true);
	}

	public void ResumePressed() {
		GameController.SharedController().PauseGame(false);
	}

	public void RestartPressed() {
		GameController.SharedController().RestartGame();
	}

	public void QuitPressed() {
		GameController.SharedController().QuitGame();
	}

	public void MoreGamesPressed() {
		AdManager.ShowInterstitial(true);
	}

	#endregion

}
