/*
 * Attaches pooled particle effects from the "FxPool" spawn pool to anchor transforms found under
 * PlayerOp/PlayerCenter in Start. The boost, shield and Xuanyun effects keep their spawned
 * instance, so a Stop call can despawn it and a Play call can refuse or replace a duplicate. Coin
 * and foot-dust instances are spawned without being kept. The fly effect is a shared static object
 * that is only shown or hidden, never spawned here.
 */
using UnityEngine;
using PathologicalGames;

public class PlayerFXController : MonoBehaviour {
    private Transform coinFXPos_;
    private GameObject coinFXGameObject_;
    private Transform shieldFXPos_;
    private Transform boostFxPos_;
    private Transform footdustFxPos_;
    private Transform dieFxPos_;
    private Transform FlyFxPos_;
    private Transform powerupFxPos_;
    private Transform XuanyunFxPos_;
    private Transform selfTrans_;
    private SpawnPool fxPool_;
    /// <summary>
    /// Static and assigned outside this class; PlayFlyFx and StopFlyFx do nothing while it is null.
    /// </summary>
    public static GameObject flyFX = null;
    private Transform boostFx_;
    private Transform bigBallFx_;
    private Transform shieldFx_;
    private Transform XuanyunFx_;
    void Start () {
        selfTrans_ = transform;
        fxPool_ = PoolManager.Pools["FxPool"];
        coinFXPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/CoinFX");
        coinFXGameObject_ = selfTrans_.Find("PlayerOp/PlayerCenter/CoinFX/CoinFx_guangxian").gameObject;
        shieldFXPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/ShieldFX");
        boostFxPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/BoostFX");
        footdustFxPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/FootDustFx");
        dieFxPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/DieFx");
        FlyFxPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/FlyFx");
        powerupFxPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/PowerupFx");
        XuanyunFxPos_ = selfTrans_.Find("PlayerOp/PlayerCenter/XuanyunFx");
    }

    /// <summary>
    /// Only the tracked effects and the fly object are stopped; coin and foot-dust spawns are not
    /// held here.
    /// </summary>
    public void StopAllFX() {
        StopBoostFx();
        StopFlyFx();
        StopShieldFX();
        StopXuanyunFx();
    }

    //播放得到金币的粒子特效
    public void PlayCoinFX() {

        // Switching the object off and then on fires its enable again, so its effect restarts even
        // if it was already showing.
        coinFXGameObject_.SetActive(false); 
        coinFXGameObject_.SetActive(true); 

        if (coinFXPos_ != null) {
            // Each pickup spawns a new instance that is not kept, so several can overlap.
            Transform fx = fxPool_.Spawn("CoinFx");
            fx.parent = coinFXPos_;
            fx.localPosition = Vector3.zero;
            fx.localRotation = Quaternion.identity;
        }
    }

    //播放得到加速道具的粒子特效
    public void PlayBoostFx() {
        if (boostFxPos_ != null) {
            // An earlier boost effect still playing is despawned before the new one takes its place.
            StopBoostFx();
            boostFx_ = fxPool_.Spawn("ef_ty_speed_p");
            if (boostFx_ != null) {
                boostFx_.parent = boostFxPos_;
                boostFx_.localPosition = Vector3.zero;
                boostFx_.localRotation = Quaternion.identity;
            }
        }
    }
    public void StopBoostFx() {
        if (boostFx_ != null) {
            // Returning the instance to the pool and clearing the field lets the next PlayBoostFx
            // spawn a new one.
            fxPool_.Despawn(boostFx_);
            boostFx_ = null;
        }
    }

    public void PlayDieFx() {
    }
    public void PlayFootDustFx() {
        if (footdustFxPos_ != null) {
            Transform fx = fxPool_.Spawn("FootDustFx");
            if (fx != null) {
                fx.parent = footdustFxPos_;
                fx.localPosition = Vector3.zero;
                fx.localRotation = Quaternion.identity;
            }
        }
    }

    public void PlayFlyFx() {
        if (flyFX != null) {
            flyFX.SetActive(true);
        }
    }
    public void StopFlyFx() {
        if (flyFX != null) {
            flyFX.SetActive(false);
        }
    }

    public void PlayShieldFX() {
        // The null check on shieldFx_ stops a second shield from stacking while one is attached;
        // unlike boost, a repeat call keeps the existing one.
        if(shieldFXPos_ != null && shieldFx_ == null) {
            shieldFx_ = fxPool_.Spawn("ShieldFX");
            shieldFx_.parent = shieldFXPos_;
            shieldFx_.localPosition = Vector3.zero;
            shieldFx_.localRotation = Quaternion.identity;
        }
    }
    public void StopShieldFX() {
        if (shieldFx_ != null) {
            fxPool_.Despawn(shieldFx_);
            shieldFx_ = null;
        }
    }

    public void PlayXuanyunFx()
    {
        // Follows the same single-instance rule as the shield.
        if (XuanyunFxPos_ != null && XuanyunFx_ == null)
        {
            XuanyunFx_ = fxPool_.Spawn("ef_buff_xuanyun");
            XuanyunFx_.parent = XuanyunFxPos_;
            XuanyunFx_.localPosition = Vector3.zero;
            XuanyunFx_.localRotation = Quaternion.identity;
        }
    }
    public void StopXuanyunFx()
    {
        if (XuanyunFx_ != null)
        {
            fxPool_.Despawn(XuanyunFx_);
            XuanyunFx_ = null;
        }
    }

}
