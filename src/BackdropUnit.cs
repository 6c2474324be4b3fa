/*
 * Holds a list of names and hands out a random name or the last one.
 */
using System;
using System.Collections.Generic;

public class BackdropUnit
{
    public List<string> elmList;

    public string GetRandomUnit()
    {
        // The integer Random.Range excludes its maximum. With four names it picks index 0 to 2, so
        // it never returns the last name, which GetOctups returns.
        return elmList[UnityEngine.Random.Range(0, elmList.Count - 1)];
    }

    public string GetOctups()
    {
        return elmList[elmList.Count - 1];
    }

}
