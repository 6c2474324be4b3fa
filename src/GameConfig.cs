/*
 * Tuning constants for run speed, lane geometry, jumps, timings, revive costs, starting currency
 * and scoring, read by other classes as static members.
 */
using UnityEngine;

public class GameConfig
{
    public const float InitRunSpeed = 1.5f;
    public const float LaneWidth = 0.2f;
    public const float JumpHeight = 0.25f;
    public const float BumpDistance = 0.07f;
    public const float QuickGroundTime = 0.1f;
    public const float CameraTurnRate = 1.0f;
    public const float CoinRotateSpeed = 200.0f;
    public const float PowerupTexiaoRotSpeed = 90.0f;
    public const float PowerupDuration = 5.0f;
    public const float AgelessDuration = 2.0f;
    public const float JiasudaoSpeed = 2.5f;
    public const float ObstacleMoveBackwardSpeed = 0.5f;
    public const float ObstacleMoveForwardSpeed = 0.2f;

    /// <summary>
    /// As a static array rather than a const, its five entries can be changed at runtime by any
    /// code.
    /// </summary>
    public static int[] reviveConst = {10, 20, 40, 80, 160};
    public const int initCoin = 5000;
    public const int initDiamond = 20;

    public const float hintEveryDistance = 500.0f;
    public const float accelerateEveryDistance = 1000.0f;
    public const float accelerateRate = 0.02f;
    public const float distanceMultiper = 10.0f;
    public const float scoreEveryMeter = 5.0f;
    public const float scoreEveryCoin = 20.0f;
    public const float scoreEveryPowerup = 100.0f;
    public const float scoreEveryShot = 1000.0f;
    public const int coinEveryShot = 100;
}
