/*
 * Receives named string callbacks on a MonoBehaviour and routes them to game managers. A
 * successful payment runs the recharge manager's success handler, and an order callback passes its
 * id to the home UI as an integer. Video results pick the action by id: "1" handles revive success
 * or failure, and "2" doubles coins on success.
 */
using UnityEngine;

public class JavaEventListener : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void PaySucceed(string msg)
    {
        RechageManager.Instanse().RechargeSuc();
    }
    void PayFailed(string msg)
    {
        
    }
    void PayOrderSucceed(string payId)//支付时创建订单支付成功，可以增加补单次数
    {
        // int.Parse throws if payId is not a plain decimal integer, so the order id must arrive as
        // digits only.
        HomeUIManager.Instance().doBudan(int.Parse(payId));
    }

    void VideoSucceed(string id)
    {
        // Ids other than "1" and "2" fall through without any effect.
        switch (id)
        {
            case "1":
                GameUIManager.Instance().ADReviveSucceed();
                break;
            case "2":
                HomeUIManager.Instance().OnDoubleCoinNum();
                break;
        }
    }
    void VideoFailed(string id)
    {
        switch (id)
        {
            case "1":
                GameUIManager.Instance().ADReviveFailed();
                break;
            case "2":
                
                break;
        }
    }

    void InterstitialSucceed(string msg)
    {
        
    }
    void InterstitialFailed(string msg)
    {
        
    }
}
