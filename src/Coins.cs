/*
 * Shows the user's money and animates changes to it. OnEnable copies the current value straight
 * into the text, while Update polls the stored money every checkTime seconds of real time and
 * starts a count animation only when the value has changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Coins : MonoBehaviour {
	public Text text;	
	public float checkTime = 0.5f;
	
	private float nowTime;
	
	private int nowMoney;
	
	TextChangeAnimation textAnim;
	void Start () {
		// Real time is used, so polling continues while the time scale is zero.
		nowTime = Time.realtimeSinceStartup;
	}
	
	void OnEnable() {
		nowMoney = Main.Sington().GetUserData().money;
		text.text = nowMoney.ToString();
	}
	
	void FreashCoins(){
		int money = Main.Sington().GetUserData().money;
		if(money == nowMoney){
			return;
		}
		nowMoney = money;
		
		// The animation component is added to the text object on the first change and reused after
		// that.
		if(!textAnim)
		{
			textAnim = text.gameObject.AddComponent<TextChangeAnimation>();
		}
		
		textAnim.ChangeNum(nowMoney);
	}
	
	public void OnShop(){
		GameWindowInterface.OpenWindow (GameWindow.Shop);
	}
	void Update(){
		if (nowTime + checkTime < Time.realtimeSinceStartup) {
			nowTime = Time.realtimeSinceStartup;
			FreashCoins();
		}
	}
}
