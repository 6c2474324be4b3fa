/*
 * Opens the role upgrade window and turns the selected role's upgrade result code into UI updates
 * or alerts. Both upgrade paths share one mapping: -1 refreshes the window and the home currency
 * display; 0 and 1 raise the coin and diamond shortfall alerts; 2 closes the window; 3 raises the
 * max-level alert. Any other code is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUpgradeManager : MonoBehaviour {
    public GameObject upgradeGo;
    public GameObject[] beforeHPGoArr;
    public Text beforeDesLabel;
    public GameObject[] afterHPGoArr;
    public Text afterDesLabel;
    public Text curPriceLabel;
    public Text oneAllPriceLabel;
    public AlertController alertController;
    
    private GameAttribute gameAttribute_;
    private PlayerDataManager playerDataManager_;
    private HomeManager homeManager_;

    void Awake()
    {
        gameAttribute_ = GlobalRef.GetGameAttribute();
        playerDataManager_ = GlobalRef.GetPlayerDataManager();
        // HomeManager is looked up on this same GameObject and may be absent, so every use below
        // is null-checked.
        homeManager_ = GetComponent<HomeManager>();
    }

    void UpdateUpgradeInfo()
    {
        Role selectRole = gameAttribute_.SelectedRole;

    }

    public void OpenUpgradeWindow()
    {
        // The window is shown before its info is refreshed.
        upgradeGo.SetActive(true);
        UpdateUpgradeInfo();
    }

    public void UpgradeRole()
    {
        Role selectedRole = gameAttribute_.SelectedRole;
        // The role performs the upgrade and reports the outcome as a code; this method only reacts
        // to that code.
        int rtnCode = selectedRole.UpgradeRole();
        switch(rtnCode)
        {
            case -1:
                UpdateUpgradeInfo();
                if(homeManager_ != null)
                {
                    homeManager_.UpdateCoinAndDiamond();
                }
                break;
            case 0:
                alertController.Alert(AlertType.InSufficientCoin);
                break;
            case 1:
                alertController.Alert(AlertType.InSufficientDiamond);
                break;
            case 2:
                upgradeGo.SetActive(false);
                break;
            case 3:
                this.alertController.Alert(AlertType.RoleMaxLevel);
                break;
        }
    }

    public void UpgradeToMaxLevel()
    {
        Role selectedRole = gameAttribute_.SelectedRole;
        // Uses the same code mapping as UpgradeRole, driven by the role's upgrade-to-max call
        // instead.
        int rtnCode = selectedRole.UpgradeRoleToMaxLevel();
        switch (rtnCode)
        {
            case -1:
                UpdateUpgradeInfo();
                if (homeManager_ != null)
                {
                    homeManager_.UpdateCoinAndDiamond();
                }
                break;
            case 0:
                alertController.Alert(AlertType.InSufficientCoin);
                break;
            case 1:
                alertController.Alert(AlertType.InSufficientDiamond);
                break;
            case 2:
                upgradeGo.SetActive(false);
                break;
            case 3:
                this.alertController.Alert(AlertType.RoleMaxLevel);
                break;
        }
    }
}
