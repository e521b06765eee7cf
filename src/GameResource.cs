/*
 * Serializable container pairing the game's Level array with its Plane array.
 */
using LitJson;
using UnityEngine;

[System.Serializable]
public class GameResource
{
    public Level[] Level;
    public Plane[] Plane;
}
