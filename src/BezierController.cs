/*
 * Moves this object along the first entry of path while the game state is Playing, sampling the
 * path each frame.
 */
using UnityEngine;

internal class BezierController : MonoBehaviour
{
    public BezierPath[] path;

    private float t;
    private BezierPath current;
    public bool byDist;

    public float speed = 1;
    // Use this for initialization  
    void Awake()
    {
        current = path[0];
    }

    void Update()
    {
        GameState _gamestate = GameManager._gameManager.gameState;
        if (_gamestate != GameState.Playing)
            return;
        // t only advances while Playing, so leaving that state freezes progress; byDist chooses
        // whether t is read as a parameter or as a distance.
        t += speed * Time.deltaTime;
        if (!byDist)
        {
            transform.position = current.GetPositionByT(t);
        }
        else
        {
            transform.position = current.GetPositionByDistance(t);
        }
    }
}
