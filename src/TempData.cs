/*
 * Coin display state kept on the singleton for GameManager.UpdateCoin.
 */
using UnityEngine;

public class TempData : SingletonMonoBehaviour<TempData>
{
    public int LastCoin;
    public bool isFirst=true;
}
