/*
 * Sets up the free-mode lock display once at start. When ModeInfo reports free mode unlocked,
 * every lock object is hidden and the tip shows only if ShowCanPlayFreeMode allows it. Otherwise
 * the tip stays hidden and the star labels show the required and current star counts.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeModeLockInfo : MonoBehaviour
{

    public Text[] destStarNumber;
    public Text[] nowStarNumber;
    public Text[] nowAndDestStarNumber;

    public GameObject[] freeModeObj;
    public GameObject tip;

    // Use this for initialization
    public void Start()
    {
        if (ModeInfo.GetSington().UnlockFreeMode())
        {
            // An empty array skips the loop, so nothing is hidden.
            if (freeModeObj.Length > 0)
            {
                for (int i = 0; i < freeModeObj.Length; i++)
                {
                    freeModeObj[i].SetActive(false);
                }
            }
            if (ModeInfo.GetSington().ShowCanPlayFreeMode())
            {
                // The tip is optional, so each branch null-checks it before toggling.
                if (tip != null)
                {
                    tip.SetActive(true);
                }
                
            }
            else
            {
                if (tip != null)
                {
                    tip.SetActive(false);
                }
            }
        }
        else
        {
            if (tip != null)
            {
                tip.SetActive(false);
            }
            SetStarNumberShow();
        }
    }
    public void SetStarNumberShow()
    {
        // The required count comes from user data and the current count from ModeInfo, so the
        // labels can come from two sources.
        int userNeedNumber = Main.Sington().GetUserData().unlockStarsNumber;
        int userNowStarNumber = ModeInfo.GetSington().NowStarNumber();
        for (int i = 0; i < destStarNumber.Length; i++)
        {
            destStarNumber[i].text = userNeedNumber.ToString();
        }
        for (int i = 0; i < nowStarNumber.Length; i++)
        {
            nowStarNumber[i].text = userNowStarNumber.ToString();
        }
        for (int i = 0; i < nowAndDestStarNumber.Length; i++)
        {
            // Current count first, for example 3 stars of 10 needed shows "3/10".
            nowAndDestStarNumber[i].text = userNowStarNumber.ToString() + "/" + userNeedNumber.ToString();
        }
    }
}
