/*
 * Runs a timed practice round. When the game type is practice, Start schedules each event of the
 * round with Invoke, and each delay counts from Start. The scheduled events start rain and fire
 * rain, send waves of two to four helicopters or planes, and toggle the chase car, announcing each
 * one through the game controller's vehicle message. Only a finished flight that reports a count
 * of 3 triggers an ad check. The round ends when the third chase car run ends, either at once or
 * after an interstitial closes, with a completion message and a victory sound.
 */
using UnityEngine;

public class ActionsController : MonoBehaviour {

    public EffectsHandler effectHandler;
    public GameObject chaseCar;
    public FlyController heliController;
    public FlyController planesController;


    /// <summary>
    /// Delay in seconds from Start. The matching Time fields are in minutes, because the stop calls
    /// multiply them by 60.
    /// </summary>
    public float practiceRainDelay;
    public float practiceRainTime;

    public float practiceFireRainDelay;
    public float practiceFireRainTime;
    public float practiceTwoHeliFlyDelay;

    public float practiceChaseCar1Delay;
    public float practiceChaseCar1Duration;
    public float practiceTwoPlanesFlyDelay;

    public float practiceThreeHeliFlyDelay;

    public float practiceChaseCar2Delay;
    public float practiceThreePlanesFlyDelay;
    public float practiceThreeHeli2FlyDelay;
    public float practiceFourPlanesFlyDelay;
    public float practiceFourHeliFlyDelay;
    public float practiceChaseCar3Delay;
    public float practiceChaseCar3Duration;


    // Use this for initialization
    void Start () {
        if(Controller.gameType == Constants.GameType.kGamePractice) {
            ExecutePracticeCycle();
        }
	}

    /// <summary>
    /// All delays are absolute from this call, not chained, so events can overlap if the inspector
    /// values do. Each deactivation and the final ad check fire at delay plus duration of the
    /// matching chase car run.
    /// </summary>
    void ExecutePracticeCycle() {
        Invoke("StartNormalRain", practiceRainDelay);
        Invoke("StartFireRain", practiceFireRainDelay);
        Invoke("Activate2Helis", practiceTwoHeliFlyDelay);
        Invoke("ActivateChaseCar", practiceChaseCar1Delay);
        Invoke("DeactivateChaseCar", practiceChaseCar1Delay + practiceChaseCar1Duration);
        Invoke("Activate2Planes", practiceTwoPlanesFlyDelay);
        Invoke("Activate3Helis", practiceThreeHeliFlyDelay);
        Invoke("ActivateChaseCar", practiceChaseCar2Delay);
        Invoke("Activate3Planes", practiceThreePlanesFlyDelay);
        Invoke("Activate3Helis", practiceThreeHeli2FlyDelay);
        Invoke("Activate4Planes", practiceFourPlanesFlyDelay);
        Invoke("Activate4Helis", practiceFourHeliFlyDelay);
        Invoke("ActivateChaseCar", practiceChaseCar3Delay);
        Invoke("DeactivateChaseCar", practiceChaseCar3Delay + practiceChaseCar3Duration);
        // Ends the round at the moment the third chase car run ends.
        Invoke("CheckForFinalAd", practiceChaseCar3Delay + practiceChaseCar3Duration);
    }


    void ShowVehicleMessage(string msg) {
        GameController.SharedController().ShowVehicleMessage(msg);
    }

    void StartNormalRain() {
        effectHandler.StartRain();
        // Time is in minutes: a practiceRainTime of 2 stops the rain 120 seconds after it starts.
        // The stop is invoked on the effects handler itself.
        effectHandler.Invoke("StopRain", practiceRainTime * 60);
    }

    void StartFireRain() {
        effectHandler.StartFireRain();
        effectHandler.Invoke("StopFireRain", practiceFireRainTime * 60);
    }

    void Activate2Helis() {
        ShowVehicleMessage("Helicopters");
        // Each wave adds a completion handler, which removes itself when the controller reports
        // the flight finished.
        heliController.FlightComplete += HeliFlightComplete;
        heliController.Activate(2);
    }

    void Activate3Helis() {
        ShowVehicleMessage("Helicopters");
        heliController.FlightComplete += HeliFlightComplete;
        heliController.Activate(3);
    }

    void Activate4Helis() {
        ShowVehicleMessage("Helicopters");
        heliController.FlightComplete += HeliFlightComplete;
        heliController.Activate(4);
    }

    void ActivateChaseCar() {
        ShowVehicleMessage("Chase");
        chaseCar.SetActive(true);
    }

    void DeactivateChaseCar() {
        chaseCar.SetActive(false);
    }

    void CheckForAd() {
        GameController.SharedController().CheckForAds();
    }

    /// <summary>
    /// If an ad can show, finishing waits for AdManager's interstitial hide event. Otherwise the
    /// round finishes now.
    /// </summary>
    void CheckForFinalAd() {
        bool canShowAd = GameController.SharedController().CheckForAds();
        if(canShowAd) {
            AdManager.InterstitialShownComplete += FinishPractice;
        } else {
            FinishPractice();
        }
        
    }

    void Activate2Planes() {
        ShowVehicleMessage("Planes");
        planesController.FlightComplete += PlaneFlightComplete;
        planesController.Activate(2);
    }

    void Activate3Planes() {
        ShowVehicleMessage("Planes");
        planesController.FlightComplete += PlaneFlightComplete;
        planesController.Activate(3);
    }

    void Activate4Planes() {
        ShowVehicleMessage("Planes");
        planesController.FlightComplete += PlaneFlightComplete;
        planesController.Activate(4);
    }

    void FinishPractice() {
        // Detaching first keeps later interstitials from replaying the completion message and
        // sound.
        AdManager.InterstitialShownComplete -= FinishPractice;
        ShowVehicleMessage("Practice Round Complete!");
        GameController.SharedController().PlayVictorySound();
    }

    /// <summary>
    /// Only a completion reporting a count of 3 leads to an ad check. The round runs two
    /// three-helicopter waves.
    /// </summary>
    void HeliFlightComplete(int maxCount) {
        heliController.FlightComplete -= HeliFlightComplete;
        if(maxCount == 3) {
            // Check Ads
            CheckForAd();
        }
    }

    /// <summary>
    /// Plane waves only detach their handler; no ad check follows.
    /// </summary>
    void PlaneFlightComplete(int maxCount) {
        planesController.FlightComplete -= PlaneFlightComplete;
    }
}
