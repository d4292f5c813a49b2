/*
 * Moves the player forward each frame while the game is Playing, steering and rolling from a touch
 * controller, and reports deaths, pickups and the finish to GameManager. Speed starts from the
 * stored upgrade speed and rises by 15 for 1.5 seconds after each Point pickup. Coins are added
 * through ShowText, which counts them only while Playing. Hitting an obstacle or dropping below y
 * 0 opens the game-over screen once, and the Dead state then lets the body drift slowly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{

    public float speed = 29;
    private Vector3 lastVelocity = Vector3.zero;
    private Rigidbody rgbd;
    public Transform players;
    public GameObject CrossParticle;
    public GameObject DeadParticle;
    private Vector2 valueforball;
    public float inputsmoothness;
    private Vector2 startpos;
    private Vector2 endpos;
    public Animator Thianimator;
    public SimpleTouchController leftController;
    private bl_HUDText HUDRoot;
    private float tempX;
    private float tempY;
    private float timer;

    private void Start()
    {
        HUDRoot = bl_UHTUtils.GetHUDText;
        speed = PlayerPrefs.GetFloat("curr_speed");
        // Speed stays within 28–40 at any upgrade level; level 8 gives 1.4 × 29 = 40.6, kept as
        // 40.
        speed = Mathf.Clamp(speed, 28, 40);
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps the player within x −248 to 270 and at or below y 200, in every game state.
        if (transform.position.x <= -248)
        {
            transform.position = new Vector3(-248, transform.position.y, transform.position.z);
        }
        if (transform.position.x >= 270)
        {
            transform.position = new Vector3(270, transform.position.y, transform.position.z);
        }
        if (transform.position.y >= 200)
        {
            transform.position = new Vector3(transform.position.x, 200, transform.position.z);
        }

        switch (GameManager._gameManager.gameState)
        {
            case GameState.Menu:
                transform.localEulerAngles = Vector3.zero;
                break;
            case GameState.Playing:

                transform.eulerAngles = new Vector3(90, 0, 0);


                float xx = 0;
                float yy = 0;
                float zz = 0;

                if (Input.GetMouseButtonDown(0))
                {

                    startpos = Camera.main.ScreenToViewportPoint(Input.mousePosition);


                    // On the press frame the touch position is added to the previous value; while
                    // held it replaces it, and release sets it to zero.
                    tempX = leftController.GetTouchPosition.x + tempX;
                    tempY = leftController.GetTouchPosition.y + tempY;


                }

                if (Input.GetMouseButton(0))
                {

                    endpos = Camera.main.ScreenToViewportPoint(Input.mousePosition);

                    Vector3 direction = (startpos - endpos).normalized;
                    valueforball = -direction;


                    tempX = leftController.GetTouchPosition.x;
                    tempY = leftController.GetTouchPosition.y;
                }

                if (Input.GetMouseButtonUp(0))
                {

                    valueforball = Vector2.zero;
                    startpos = Vector2.zero;
                    endpos = Vector2.zero;
                    tempX = 0;
                    tempY = 0;

                }



                // The pitch is reset above, so the roll each frame is 15 degrees per unit of
                // horizontal touch rather than an accumulating spin.
                transform.Rotate(Vector3.forward, 15 * tempX * -1, Space.World);

                // Movement is scaled by deltaTime, so it advances the same amount per second
                // whatever the frame rate.
                xx = tempX * Time.deltaTime * inputsmoothness;
                yy = tempY * Time.deltaTime * inputsmoothness;
                // The integer S preference is added once per frame on top of the time-scaled
                // speed.
                zz = speed * Time.deltaTime + PlayerPrefs.GetInt("S");
                lastVelocity = new Vector3(xx, yy, zz);
                transform.position += lastVelocity;

                break;
            case GameState.Dead:
                GetComponent<CapsuleCollider>().enabled = false;
                // Drifts by 2.5% of the last Playing step each frame, with the collider disabled
                // so no further collisions register.
                transform.position += 0.025f * lastVelocity;
                break;
            case GameState.gameOver:
                // gameOver lasts only one frame before becoming none.
                GameManager._gameManager.gameState = GameState.none;
                break;

        }


        if (transform.position.y < 0 && GameManager._gameManager.gameState == GameState.Playing)
        {
            GameOverDo();
        }
    }

    void OnCollisionEnter(Collision incoming)
    {
        if (incoming.collider.tag.Contains("Obstacle"))
        {
            GameOverDo();
        }
    }

    /// <summary>
    /// Only the first death while Playing opens the game-over screen; later hits only set Dead
    /// again and re-enable the particle.
    /// </summary>
    void GameOverDo()
    {
        if (GameManager._gameManager.gameState == GameState.Playing)
        {
            GameManager._gameManager.ShowGameOver();
        }
        GameManager._gameManager.gameState = GameState.Dead;
        DeadParticle.SetActive(true);
    }

    void OnCollisionExit(Collision collision)
    {
    }

    /// <summary>
    /// Each Point adds 15 speed, which SlowSpeed removes after 1.5 s, so overlapping pickups stack:
    /// two within 1.5 s give +30 until both end. A pickup pays CalculateGetGold directly, then six
    /// more ShowText awards.
    /// </summary>
    void OnTriggerEnter(Collider incoming)
    {
        if (incoming.name.Contains("Point"))
        {
            speed += 15;
            if (PlayerPrefs.GetInt(Setting.SHOCK, 1) == 1)
            {
                Handheld.Vibrate();
            }
            CameraController.instance.Damping = 5;
            CameraController.instance.OpenEffect();
            CrossParticle.SetActive(true);
            StartCoroutine(SlowSpeed());
            GameManager._gameManager.CurrentCollectedCoin += GameManager._gameManager.CalculateGetGold();
            StartCoroutine(ShowFiveText());

        }

        // Setting none before ShowWinUI stops movement and keeps later collisions from opening the
        // game-over screen; the level counter is raised immediately.
        if (incoming.name.Contains("Finish"))
        {
            GameManager._gameManager.gameState = GameState.none;
            GameManager._gameManager.ShowWinUI();
            GameManager._gameManager.SetLevel(GameManager._gameManager.GetLevel() + 1);

            if (PlayerPrefs.GetInt(Setting.SHOCK, 1) == 1)
            {
                Handheld.Vibrate();
            }
        }
    }

    /// <summary>
    /// Calls ShowText every 0.1 s until index drops below 0, which is six calls. Each pays at least
    /// 10, so gold level 1 gives 6 × 10 = 60.
    /// </summary>
    IEnumerator ShowFiveText()
    {
        bool done = false;
        float timer = 0;
        int index = 5;
        while (!done)
        {
            timer += Time.deltaTime;
            if (timer >= 0.1f)
            {
                ShowText(GameManager._gameManager.CalculateGetGold());
                timer = 0;
                index--;
            }
            if (index < 0)
            {
                done = true;
            }
            yield return null;
        }
    }

    IEnumerator SlowSpeed()
    {
        float timer = 1.5f;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            // Damping climbs from 5 by 3 per second to about 9.5 after 1.5 s, then is set to 15.
            CameraController.instance.Damping += Time.deltaTime * 3f;
            yield return null;
        }

        CrossParticle.SetActive(false);
        CameraController.instance.Damping = 15.0f;
        speed -= 15.0f;
    }

    void OnTriggerStay(Collider other)
    {
        if (GameManager._gameManager.gameState != GameState.Playing)
        {
            return;
        }
        if (other.tag.Contains("Obstacle") && GameManager._gameManager.gameState==GameState.Playing)
        {
            // timer is shared by all obstacles and is not reset on exit. Every 0.3 s the player is
            // paid by height above the obstacle's origin: over 2 pays 1× gold, over 1 pays 2×,
            // over 0 pays 3×, otherwise 0. Example: gold level 3 at height 1.5 pays 18.
            timer += Time.deltaTime;

            if (timer > 0.3f)
            {
                timer = 0;
                float height = transform.position.y - other.gameObject.transform.position.y;
                int score = 0;
                if (height > 2.0f)
                {
                    score = GameManager._gameManager.CalculateGetGold();
                }
                else if (height > 1.0f)
                {
                    score = GameManager._gameManager.CalculateGetGold() * 2;
                }
                else if (height > 0)
                {
                    score = GameManager._gameManager.CalculateGetGold() * 3;
                }

                ShowText(score);
            }
        }
    }

    public void ShowText(int _score)
    {

        // The floor of 10 is applied before the state check, so a zero score from OnTriggerStay
        // still pays 10.
        _score = Mathf.Clamp(_score, 10, 9999999);

        if (GameManager._gameManager.gameState != GameState.Playing)
        {
            return;
        }
        GameManager._gameManager.CurrentCollectedCoin += _score;

        HUDTextInfo FTInfo = new HUDTextInfo(transform, "$ " + _score);
        FTInfo.ExtraDelayTime = 0.0f;
        FTInfo.Color = Color.yellow;
        FTInfo.Speed = Random.Range(5, 10);
        FTInfo.Size = 50;
        FTInfo.VerticalAceleration = 0.1f;
        FTInfo.VerticalFactorScale = Random.Range(1, 1.1f);
        FTInfo.VerticalPositionOffset = Random.Range(-4, -3.8f);
        FTInfo.HorizontalPositionOffset = Random.Range(-0.5f, 0.5f);
        FTInfo.Side = bl_Guidance.Up;
        FTInfo.fontSize = 70;
        HUDRoot.NewText(FTInfo);
    }
}
