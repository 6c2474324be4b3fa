/*
 * Three plain int constants in a static class: Equle 0, Less 1, More 2.
 */
using UnityEngine;

public static class SignInNeedDaysType
{
  public const int Equle = 0;
  public const int Less = 1;
  public const int More = 2;
}
