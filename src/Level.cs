/*
 * Serializable record grouping a level's players, gates, levers and point counters.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Level
{
    public int ID;
    public List<PlayerController> players;
    public List<Gate> gates;
    public List<Lever> levers;
    public int levelNumber;
    public int pointsRequired;
    public int pointsDelivered;
}
