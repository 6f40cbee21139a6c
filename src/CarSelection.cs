/*
 * Runs the car selection screen as a horizontal carousel of the cars object's children; at rest,
 * only the child at index is active. Swipes over 200 pixels or the arrow buttons slide all
 * children 20 units with tweens. The incoming neighbor is enabled first, and the outgoing car is
 * hidden when the last tween ends; canMove blocks input in between. Each change sets
 * Controller.carNumber to the 1-based car number and rebuilds the buy, drive and progress UI from
 * the car's SelectCar unlock rule. While the low balance popup is visible, swipes and buttons are
 * ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CarSelection : MonoBehaviour
{
	public GameObject background;

	public GameObject cars;

	public GameObject interactableElements;

	public GameObject buyButton;

	public GameObject driveButton;

	public PurchasesPanel purchasesPanel;

	public Popup lowBalancePopup;

	public Text cashText;

	public Text infoText;

	public TotalStats totalStats;

	public CarStats carStats;

	public AudioSource buySource;

	public AudioSource clickSource;

	/// <summary>
	/// Zero-based position of the shown car among the children; Controller.carNumber is kept at
	/// index + 1.
	/// </summary>
	private int index;

	private bool canMove;

	/// <summary>
	/// Pointer x when the press began, used to measure the swipe on release.
	/// </summary>
	private float startingXPos;

	private void Start()
	{
		Controller.Init();
		index = 0;
		canMove = true;
		for (int i = 0; i < cars.transform.childCount; i++)
		{
			Transform child = cars.transform.GetChild(i);
			if (i > 0)
			{
				child.gameObject.SetActive(false);
			}
		}
		Controller.carNumber = index + 1;
		UpdateCash();
		buyButton.SetActive(false);
		infoText.gameObject.SetActive(false);
		UpdatePurchaseUI();
		// Creates the notifications controller from Resources only when no object tagged
		// NotController exists, so entering this scene again does not add another.
		if (!GameObject.FindGameObjectWithTag("NotController"))
		{
			Object.Instantiate(Resources.Load("NotificationsController"));
		}
		lowBalancePopup.Hide();
	}

	private void Update()
	{
		if (IsPopupShowing())
		{
			return;
		}
		if (Input.GetMouseButtonDown(0))
		{
			startingXPos = Input.mousePosition.x;
		}
		if (Input.GetMouseButtonUp(0))
		{
			// A drag to the right of more than 200 pixels shows the previous car, like the left
			// button. For example, a press at 300 and a release at 550 gives 250 and moves back
			// one car.
			float dragDistance = Input.mousePosition.x - startingXPos;
			if (dragDistance > 200f)
			{
				LeftButtonPressed();
			}
			else if (dragDistance < -200f)
			{
				RightButtonPressed();
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape, which Android also sends for the back button, quits the app.
			Application.Quit();
		}
	}

	private void GoToGameplay(int carNum)
	{
		cars.SetActive(false);
		background.SetActive(true);
		interactableElements.SetActive(false);
		Controller.carNumber = carNum;
		Invoke("LoadGamePlay", 0.5f);
	}

	private void LoadGamePlay()
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync("GamePlayScene");
	}

	/// <summary>
	/// Callers change index only after this returns, so nextIndex holds the outgoing car. An xPos
	/// of -20 brings in child index + 1 and 20 brings in index - 1; callers bound index so that
	/// child exists. Every tween lasts 0.5 seconds, so the last child's completion marks the end of
	/// the move.
	/// </summary>
	private void MoveCars(float xPos)
	{
		canMove = false;
		int nextIndex = index;
		if (xPos < 0f)
		{
			cars.transform.GetChild(index + 1).gameObject.SetActive(true);
		}
		else
		{
			cars.transform.GetChild(index - 1).gameObject.SetActive(true);
		}
		for (int i = 0; i < cars.transform.childCount; i++)
		{
			Transform child = cars.transform.GetChild(i);
			if (i == cars.transform.childCount - 1)
			{
				child.DOLocalMoveX(child.transform.localPosition.x + xPos, 0.5f).OnComplete(delegate
				{
					MovementComplete(nextIndex);
				});
			}
			else
			{
				child.DOLocalMoveX(child.transform.localPosition.x + xPos, 0.5f);
			}
		}
		clickSource.Play();
	}

	/// <summary>
	/// Hides the car that slid out and allows movement again. Example: at index 2, a right press
	/// enables child 3 and index becomes 3; when the tweens end, child 2 is hidden.
	/// </summary>
	private void MovementComplete(int ind)
	{
		canMove = true;
		cars.transform.GetChild(ind).gameObject.SetActive(false);
	}

	/// <summary>
	/// Picks the UI for the current car. Drive shows when the car is unlocked or its stat total
	/// reaches the goal; Buy with a price shows for cash unlocks; otherwise a progress line shows.
	/// Distance totals are divided by 1000 to compare in km with one decimal: 3200 against a goal
	/// of 5 gives Total Distance: 3.2/5 km. Jumps and drifts show whole metres, such as Total Jump:
	/// 12/50 m.
	/// </summary>
	private void UpdatePurchaseUI()
	{
		SelectCar selectCar = cars.transform.GetChild(index).GetComponent<SelectCar>();
		Controller.UnlockType unlockType = selectCar.unlockType;
		int unlockValue = selectCar.unlockValue;
		// IsCarUnlocked takes no car argument; each caller sets Controller.carNumber to this car
		// first.
		bool isUnlocked = Controller.IsCarUnlocked();
		if (unlockType == Controller.UnlockType.kUnlocked)
		{
			isUnlocked = true;
		}
		string text = "Total ";
		bool showInfo = false;
		bool showBuy = false;
		bool showDrive = false;
		if (isUnlocked)
		{
			showInfo = false;
			showBuy = false;
			showDrive = true;
		}
		else
		{
			int total = 0;
			switch (unlockType)
			{
			case Controller.UnlockType.kTotalDistance:
				text += "Distance: ";
				total = Controller.GetTotalDistance();
			break;
			case Controller.UnlockType.kTotalJump:
				text += "Jump: ";
				total = Controller.GetTotalJump();
				break;
			case Controller.UnlockType.kTotalDrift:
				text += "Drift: ";
				total = Controller.GetTotalDrift();
				break;
			}
			if (unlockType != Controller.UnlockType.kCash && unlockType != Controller.UnlockType.kUnlocked)
			{
				float progress = total;
				string unit = "m";
				if (unlockType == Controller.UnlockType.kTotalDistance)
				{
					unit = "km";
					progress /= 1000f;
				}
				// Reaching the unlock value unlocks the car.
				if (progress >= unlockValue)
				{
					showInfo = false;
					showBuy = false;
					showDrive = true;
				}
				else
				{
					if (unlockType == Controller.UnlockType.kTotalDistance)
					{
						text += progress.ToString("F1") + "/" + unlockValue + " " + unit;
					}
					else
					{
						text += (int)progress + "/" + unlockValue + " " + unit;
					}
					showInfo = true;
					showBuy = false;
					showDrive = false;
				}
			}
			else if (unlockType == Controller.UnlockType.kCash)
			{
				showInfo = true;
				showBuy = true;
				showDrive = false;
				text = "Unlock by $" + unlockValue;
			}
		}
		infoText.text = text;
		infoText.gameObject.SetActive(showInfo);
		buyButton.SetActive(showBuy);
		driveButton.SetActive(showDrive);
	}

	private void DismissPopup()
	{
		lowBalancePopup.Hide();
	}

	private bool IsPopupShowing()
	{
		return lowBalancePopup.IsVisible();
	}

	/// <summary>
	/// Also refreshes the total stats panel when it is showing.
	/// </summary>
	public void UpdateCash()
	{
		cashText.text = "$ " + Controller.GetAvailableMoney();
		if (totalStats.Showing())
		{
			totalStats.Show(true);
		}
	}

	/// <summary>
	/// Moves to the lower index and needs index above 0. Does nothing during a move or while the
	/// popup is open.
	/// </summary>
	public void LeftButtonPressed()
	{
		if (!IsPopupShowing() && canMove && index > 0)
		{
			MoveCars(20f);
			index--;
			Controller.carNumber = index + 1;
			UpdatePurchaseUI();
		}
	}

	public void RightButtonPressed()
	{
		// Needs a further child to move to.
		if (!IsPopupShowing() && canMove && index < cars.transform.childCount - 1)
		{
			MoveCars(-20f);
			index++;
			Controller.carNumber = index + 1;
			UpdatePurchaseUI();
		}
	}

	public void DrivePressed()
	{
		if (!IsPopupShowing())
		{
			GoToGameplay(index + 1);
		}
	}

	public void CarStatsPressed()
	{
		if (!IsPopupShowing())
		{
			carStats.Show(true);
			interactableElements.SetActive(false);
		}
	}

	public void TotalStatsPressed()
	{
		if (!IsPopupShowing())
		{
			totalStats.Show(true);
			interactableElements.SetActive(false);
		}
	}

	public void HideTotalStats()
	{
		totalStats.Show(false);
		interactableElements.SetActive(true);
	}

	public void HideCarStats()
	{
		carStats.Show(false);
		interactableElements.SetActive(true);
	}

	public void MoreMoneyPressed()
	{
		if (!IsPopupShowing())
		{
			purchasesPanel.Show();
			interactableElements.SetActive(false);
		}
	}

	public void HideMoreMoney()
	{
		purchasesPanel.Hide();
		interactableElements.SetActive(true);
	}

	public void RestorePurchasesPressed()
	{
	}

	public void RemoveAdsPressed()
	{
	}

	/// <summary>
	/// The buy button appears only for cash unlocks, so unlockValue serves as the price here. On
	/// success, the money is deducted and the car unlocked before the UI refresh turns Buy into
	/// Drive. Too little money opens the popup, which blocks other input until dismissed.
	/// </summary>
	public void BuyPressed()
	{
		if (!IsPopupShowing())
		{
			SelectCar selectCar = cars.transform.GetChild(index).GetComponent<SelectCar>();
			Controller.UnlockType unlockType = selectCar.unlockType;
			int unlockValue = selectCar.unlockValue;
			int availableMoney = Controller.GetAvailableMoney();
			if (availableMoney >= unlockValue)
			{
				Controller.DeductMoney(unlockValue);
				Controller.UnlockCar();
				UpdateCash();
				UpdatePurchaseUI();
				buySource.Play();
			}
			else
			{
				lowBalancePopup.Show("Cash", "Not Enough Cash to purchase this Vehicle", "Ok", DismissPopup);
			}
		}
	}

	/// <summary>
	/// Shares a store link for the platform. On Android, Controller.isAmazon picks the Amazon or
	/// Google store; on iPhone the native share view is used; other platforms do nothing.
	/// </summary>
	public void SharePressed()
	{
		if (IsPopupShowing())
		{
			return;
		}
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Controller.isAmazon)
			{
				ShareBunch.GetInstance().ShareText("The secret Racing game that everyone will be talking about: amzn://apps/android?p=" + Controller.amazonPackageName);
			}
			else
			{
				ShareBunch.GetInstance().ShareText("The secret Racing game that everyone will be talking about: market://details?id=" + Controller.googlePackageName);
			}
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ShareController.SharedController().ShowView("The secret Racing game that everyone will be talking about: https://itunes.apple.com/app/id" + Controller.appleId);
		}
	}
}
