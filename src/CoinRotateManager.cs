/*
 * Keeps a list of coin transforms and spins each one about the Y axis whenever OnUpdate is called,
 * at GameConfig.CoinRotateSpeed degrees per second scaled by the frame time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinRotateManager
{
    List<Transform> rotateList = new List<Transform>();
    Vector3 rotateVec3 = new Vector3(0, GameConfig.CoinRotateSpeed, 0);
    public CoinRotateManager()
    {

    }
    public void AddRotate(Transform tra)
    {
        // A transform already in the list is ignored, so a coin added twice still spins at single
        // speed.
        if (rotateList.Contains(tra))
        {
            return;
        }
        rotateList.Add(tra);
    }
    public void Remove(Transform tra)
    {
       if(rotateList.Contains(tra))
        {
            rotateList.Remove(tra);
        }
    }
    public void Clear()
    {
        rotateList.Clear();
    }
    public void OnUpdate()
    {
        for (int i = 0; i < rotateList.Count; i++)
        {
            rotateList[i].Rotate(rotateVec3 * Time.deltaTime);
        }
    }
}
