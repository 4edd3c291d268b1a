/*
 * Counts down a time in seconds and shows it as two-digit minutes and seconds. SetTimer sets the
 * remaining time and starts the count. Update subtracts each frame's time. At zero it shows 00:00,
 * stops, and calls FinishGame on the GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    [SerializeField] private Text minutesT;
    [SerializeField] private Text secondesT;

    private bool launchTimer = false;
    private float startTime;
    private int minutes, secondes;
    private float leftTime;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // LaunchTimer alone does nothing here, because leftTime starts at 0 until SetTimer sets
        // it.
        if (launchTimer && leftTime > 0)
        {
            leftTime -= Time.deltaTime;
            minutes = GetLeftMinutes();
            secondes = GetLeftSeconds();

            // Checked again after the subtraction, so the last frame shows 00 rather than a
            // negative time.
            if (leftTime > 0)
            {
                minutesT.text = minutes.ToString("00");
                secondesT.text = secondes.ToString("00");
            }
            else
            {
                minutesT.text = "00";
                secondesT.text = "00";
                // Clearing the flag stops this branch, so FinishGame is called only once per
                // countdown.
                launchTimer = false;
                GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().FinishGame();
            }
        }
    }

    public void SetTimer(float timing)
    {
        leftTime = timing;
        LaunchTimer();
    }

    public void LaunchTimer()
    {
        launchTimer = true;
    }

    private int GetLeftMinutes()
    {
        return Mathf.FloorToInt(leftTime / 60);
    }
    private int GetLeftSeconds()
    {
        // Takes the float remainder first: 125.7 % 60 = 5.7, which floors to 5, so the display
        // shows 02:05.
        return Mathf.FloorToInt(leftTime % 60);
    }
}
