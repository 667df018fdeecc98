/*
 * Drives the in-game parking HUD and its menus. Update redraws the game clock from the game rule's
 * time and feeds the player car's speed to the speed display every frame. Pause, win, fail and
 * free-mode result panels are activated and then animated in through UITween by name. Pause open
 * and close are coordinated through a tagged delayed call, and the fail panel is guarded so it
 * opens once per scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarParkUICtrl : MonoBehaviour {
	public CarParkGameRule gameRule;
	public SpeedInfo speedInfo;
	public Text gameTimeText;
	public Text goodText;
	public Text infoText;
	public Text starTimeText;

	public GameObject pause;
	public GameObject win;
	public GameObject fail;
	public Text starBonue;
	public Text timeBonus;
	/// <summary>
	/// Set by SetWinInfo to the time bonus alone; the star bonus is not added into it.
	/// </summary>
	public int nowGameGetMoney{ get; set; }

	public Text totalBonus;
	public Text starInfo;
	public Text timeInfo;
	/// <summary>
	/// Seconds after OpenPause before inShowingmenu is cleared.
	/// </summary>
	public float showMenuDuration = 1f;
	public float hideMenuDuration = 1f;
	public Text failHint;
	public GameObject blackmask;

	public bool isShowFail;

	public Button skipButton;

	public RectTransform controlButtonsRoot;

	public bool inShowingmenu;

	#region FreeMode
	public GameObject normalModeTimeInfo;
	public Text FreeMode_goodCountText;
	public Text FreeMode_goodRatioText;
	public Text FreeMode_goodBonusText;
	public Text FreeModeTotal;
	public GameObject result;
	#endregion

	public Text nowMoneyText;
	public GetRewardAnim getCashAnim;
	public Text getCashAnimText;



	public void FreshMoney(int _money){
		nowMoneyText.text = _money.ToString ();
	}

	/// <summary>
	/// Shows "+cash" and starts the reward animation; the optional callback runs after the
	/// animation's animTime has elapsed.
	/// </summary>
	public void ShowGetCash(int _cash,System.Action _CallBack = null){
		this.getCashAnimText.text = "+" + _cash.ToString ();
		this.getCashAnim.PlayAnim ();
		DOVirtual.DelayedCall (this.getCashAnim.animTime, () => {
			if(_CallBack !=null){
				_CallBack();
			}
		});
	}

	#region FreeMode
	public void ShowResult(string goodsCount,string goodsRatio,int goodsTotalBouns,string _Total)
	{
		// Resets the "win" tween and closes any open pause menu before the free-mode result panel
		// is filled and shown.
		UITween.SetTweenHide("win");
		ClosePause();
		FreeMode_goodCountText.text = goodsCount;
		FreeMode_goodRatioText.text = goodsRatio;
		FreeMode_goodBonusText.text = goodsTotalBouns.ToString();
		FreeModeTotal.text = _Total;

		result.SetActive(true);
		UITween.ShowTween("win");
	}
	#endregion

	void Start(){
		// The black mask is destroyed half a second after the scene starts.
		Destroy (blackmask, 0.5f);
		FreshMoney(0);
	}

	public void OpenPause(){
		pause.SetActive (true);
		UITween.ShowTween ("Pause");
		DOVirtual.DelayedCall (this.showMenuDuration, () => {
			this.inShowingmenu = false;
		});
		// Cancels a pending ClosePause deactivation, so a pause reopened within a second of
		// closing is not switched off by that earlier call.
		DOTween.Kill ("ClosePause");
	}

	public void ClosePause(){
		UITween.HideTween ("Pause");
		// The panel stays active for one second so the hide tween can play before it is disabled;
		// the "ClosePause" id lets OpenPause cancel this call.
		DOVirtual.DelayedCall (1f, () => {
			pause.SetActive (false);
		}).SetId("ClosePause");

	}

	public void OpenFail(){
		// isShowFail is never reset here, so repeated failure calls show the panel only once.
		if(!isShowFail){
			fail.SetActive (true);
			UITween.ShowTween ("Fail");
			isShowFail = true;
		}
	}

	public void OpenWin(){
		win.SetActive (true);
		UITween.ShowTween ("win");
	}

	public void SetWinInfo(int starB,int timeB,string starsinfoB,string timeinfoB){
		starBonue.text = starB.ToString();
		timeBonus.text = timeB.ToString();
		nowGameGetMoney = timeB; 
		// The displayed total is the sum of both bonuses, e.g. starB 300 and timeB 150 show 450.
		totalBonus.text = (starB + timeB).ToString();
		starInfo.text = starsinfoB;
		timeInfo.text = timeinfoB;
	}

	void Update(){
		FreashTime ();
		speedInfo.SetSpeed (gameRule.userCar.Speed);
	}

	public void ShowInfo(string info){
		infoText.text = info;
		failHint.text = info;
		// The same message goes to both the info text and the fail hint.
		UITween.ShowTween ("ShowInfo");
	}
	public void FreashGoodData(string info){
		goodText.text = info;
	}
	public void FreashStarTime(float time){
		// Splits seconds into mm:ss with truncation, e.g. 125.7 gives min 2, sec 5, shown as
		// "02:05".
		int min = (int)(time / 60f);
		int sec = (int)(time - (min * 60));
		starTimeText.text = min.ToString ("00") + ":" + sec.ToString ("00");
	}
	
	void FreashTime(){
		int min = (int)(gameRule.time / 60f);
		int sec = (int)(gameRule.time - (min * 60));
		gameTimeText.text = min.ToString ("00") + ":" + sec.ToString ("00");
	}

	public void SetSkipButtonState(bool showFlag)
	{
		if (showFlag) {
			// The skip button only appears from level 4 onward; the controls are hidden either way
			// while it is requested.
			if(skipButton != null && CarParkGameRule.instanse.level > 3){
				skipButton.gameObject.SetActive (true);
			}
			SetControlShow (false);
		} else {
			if(skipButton != null){
				skipButton.gameObject.SetActive (false);
			}
			SetControlShow (true);
		}
	}

	public void SetControlShow(bool show){
		// Without a controls root assigned, visibility changes are ignored.
		if (!controlButtonsRoot) {
			return;
		}
		if(show){
			// Visibility is toggled by scale rather than SetActive, so the buttons stay active
			// while hidden.
			controlButtonsRoot.localScale = Vector3.one;
		}
		else{
			controlButtonsRoot.localScale = Vector3.zero;
		}
	}
}
