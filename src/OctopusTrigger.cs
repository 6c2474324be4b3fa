/*
 * Starts the octopus boss when the player enters. If the boss guide is done, the boss starts at
 * once. Otherwise time is frozen and a plot dialog opens with onGuideOver as its callback.
 */
using UnityEngine;

public class OctopusTrigger : MonoBehaviour
{
    private Transform playerRoot_;
    private PlayerController playerController_;
    private OpController opController_;
    // Use this for initialization
    void Start()
    {
        playerRoot_ = GlobalRef.GetPlayerRoot();
        playerController_ = GlobalRef.GetPlayerController();
        opController_ = GlobalRef.GetOpController();
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        if (GuideManager.Instase().GetGuideIsDoneBoss())
        {
            GlobalRef.GetGameManager().StartOctups();
        }
        else
        {
            // A timeScale of 0 stops scaled-time movement while the dialog is shown.
            Time.timeScale = 0.0f;
            GameUIManager.Instance().OpenPlotDlg(10, 13, onGuideOver);
        }
    }

    /// <summary>
    /// Marks the guide done before starting the boss, so later entries skip the dialog.
    /// </summary>
    void onGuideOver()
    {
        GuideManager.Instase().SetBossGuideDone();
        GlobalRef.GetGameManager().StartOctups();
    }
}
