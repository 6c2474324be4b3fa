/*
 * Shows the revive offer after death and handles the revive button, choosing between a free
 * revive, a diamond-priced revive and no revive left. OnEnable and OnReviveButton both derive this
 * state from the player's ReviveCount and the selected role's FreeReviveCount. Paid revives are
 * priced by GameConfig.reviveConst in order.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveUIController : MonoBehaviour {
    public Text scoreLabel;
    public Text coinLabel;
    public Text distanceLabel;

    public GameObject freeReviveGo;
    public GameObject chargeReviveGo;
    public GameObject reviveRunoutGo;
    public Text reviveCostLabel;
    public StoreManager storeManager;
    public PlayerUpgradeManager playerUpgradeManager;
    public AlertController alertController;

    private GameObject selfGo_;
    void Awake()
    {
        selfGo_ = gameObject;
    }

	void OnEnable () {
        PlayerController playerController = GlobalRef.GetPlayerController();
        if (scoreLabel != null)
        {
            scoreLabel.text = ((int)playerController.Score).ToString();
        }
        if (coinLabel != null)
        {
            coinLabel.text = ((int)playerController.Coin).ToString();
        }
        if (distanceLabel != null)
        {
            distanceLabel.text = ((int)playerController.GameDistance).ToString();
        }

        Role role = GlobalRef.GetGameAttribute().SelectedRole;
        // Example with 1 free revive and three prices: ReviveCount 0 is free, 1 and 2 show the
        // prices at index 0 and 1, 3 shows the third price, and 4 or more means none are left.
        if (playerController.ReviveCount < role.FreeReviveCount)
        {
            freeReviveGo.SetActive(true);
            chargeReviveGo.SetActive(false);
            reviveRunoutGo.SetActive(false);
        }
        else if (playerController.ReviveCount - role.FreeReviveCount < GameConfig.reviveConst.Length)
        {
            freeReviveGo.SetActive(false);
            chargeReviveGo.SetActive(true);
            reviveCostLabel.text = GameConfig.reviveConst[playerController.ReviveCount - role.FreeReviveCount].ToString();
            reviveRunoutGo.SetActive(false);
        }
        else
        {
            freeReviveGo.SetActive(false);
            chargeReviveGo.SetActive(false);
            reviveRunoutGo.SetActive(true);
        }
	}

    public void OnReviveButton()
    {
        PlayerController playerController = GlobalRef.GetPlayerController();
        Role role = GlobalRef.GetGameAttribute().SelectedRole;
        // With no paid revives left, the button leads to the game-over screen instead.
        if (playerController.ReviveCount - role.FreeReviveCount >= GameConfig.reviveConst.Length)
        {
            GlobalRef.GetUIManager().SetToOverUI();
            this.gameObject.SetActive(false);
            return;
        }
        // Short-circuit order matters: a free revive never reaches UseItem, so no diamonds are
        // spent. Otherwise the price at the current paid index is charged.
        if (playerController.ReviveCount < role.FreeReviveCount
            || GlobalRef.GetPlayerDataManager().UseItem(PlayerDataType.Diamond, GameConfig.reviveConst[Mathf.Max(0, playerController.ReviveCount - role.FreeReviveCount)]))
        {
            GlobalRef.GetGameManager().Revive();
            selfGo_.SetActive(false);
        }
        else
        {
            // When diamonds are short, the revive panel stays open and the store opens on its
            // diamond tab.
            this.storeManager.OpenStoreWithZuanshi();
        }
    }

    public void OnUpgrade()
    {
        Role role = GlobalRef.GetGameAttribute().SelectedRole;
    }
}
