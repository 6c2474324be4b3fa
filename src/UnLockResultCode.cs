/*
 * Result codes of an unlock attempt; zero means success.
 */
using UnityEngine;

public enum UnLockResultCode
{
  OK = 0,
  AlreadyUnLock = 1
}
