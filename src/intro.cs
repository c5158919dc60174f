/*
 * Runs the title sequence before play starts. A prompt appears once the music has played six
 * seconds, and a fresh trigger press starts the transition. The transition fades the music, grows
 * the board and lifts the logo each frame. Once the board is nearly full size, it enables one
 * EnableInOrder object per frame. It then hands control to the wand and destroys itself.
 */
using UnityEngine;
using TiltFive;

public class intro : MonoBehaviour
{
    public bool StartGame;
    public GameObject[] EnableInOrder;
    public GameObject WandController;
    private Vector3 targetScale = new Vector3(1f, 1f, 1f);
    public AudioSource Music;
    public GameObject StartSound;
    public GameObject GameBoard;
    public GameObject GameLogo;
    public GameObject PressToStart;
    private int StageCount = 0;
    private float triggerforce = .5f;
    private bool triggerpressed, triggerdown;
    private Vector3 TargetLogoPos;

    // Start is called before the first frame update
    void Start()
    {
        // The logo's goal is 10 units straight above where it starts, captured once so the lerp
        // below has a fixed target.
        TargetLogoPos = new Vector3(GameLogo.transform.position.x, GameLogo.transform.position.y + 10f, GameLogo.transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {
        //quit program on esc
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (Music.time >= 6f)
        {
            PressToStart.SetActive(true);
        }
        gettrigger();
        if (triggerdown)
        {
            StartSound.SetActive(true);
            StartGame = true;

        }
        if (StartGame)
        {
            PressToStart.SetActive(false);
            // Lerp by deltaTime closes only a fraction of the remaining gap each frame (about 1/60
            // at 60 fps), so values approach but never reach their targets, hence the 0.99
            // threshold below.
            Music.volume = Mathf.Lerp(Music.volume, 0f, Time.deltaTime);
            GameBoard.transform.localScale = Vector3.Lerp(GameBoard.transform.localScale, targetScale, Time.deltaTime);
            GameLogo.transform.position = Vector3.Lerp(GameLogo.transform.position, TargetLogoPos, Time.deltaTime);
            if (GameBoard.transform.localScale.x > 0.99f)
            {
                GameLogo.SetActive(false);
                Music.Pause();
                ActivateGame();
            }
        }
    }
    /// <summary>
    /// Runs every frame after the threshold, so objects are enabled one per frame in array order;
    /// the call after the last one enables the wand stick and removes this intro.
    /// </summary>
    void ActivateGame()
    {
        if (StageCount < EnableInOrder.Length)
        {
            EnableInOrder[StageCount].SetActive(true);
            StageCount++;
        }
        else
        {
            WandController.GetComponent<wandboardcontrol>().EnableStick = true;
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Edge detection with hysteresis: triggerdown is true only on the first frame above 0.5, and
    /// the trigger must drop below 0.4 before another press can register.
    /// </summary>
    void gettrigger()
    {
        if (TiltFive.Input.GetTrigger(ControllerIndex.Right, PlayerIndex.One) > triggerforce)
        {
            if (!triggerpressed)
            {
                triggerdown = true;

            }
            else
            {
                triggerdown = false;
            }
            triggerpressed = true;
        }
        else if (TiltFive.Input.GetTrigger(ControllerIndex.Right, PlayerIndex.One) < triggerforce - .1f)
        {
            triggerpressed = false;
            triggerdown = false;
        }
        else
        {
            triggerdown = false;
        }
    }
}
