/*
 * Keeps the running state of one level attempt: fragments collected, a countdown for timed levels
 * and an elapsed-time counter. LevelManager opens a session with startNewSession, messages then
 * start, pause and resume the two counters, and Update advances whichever counters are on. When
 * the countdown reaches zero it sends "Time Up" once.
 */
using com.ootii.Messages;
using UnityEngine;

public class LevelSessionController : MonoBehaviour
{
    public static LevelSessionController Instance;

    /// <summary>
    /// Counters are off until a start message arrives; creating a new session does not change them.
    /// </summary>
    private bool countingDown = false;
    private bool countingUp = false;
    /// <summary>
    /// Set only when PauseTimer actually stopped a running elapsed timer, so ResumeTimer restarts
    /// only what was paused.
    /// </summary>
    private bool pausedTime;

    /// <summary>
    /// Plain holder for one attempt's numbers.
    /// </summary>
    public class LevelSession
    {
        /// <summary>
        /// A time limit of 0 means untimed; any other value, including a negative one, marks the
        /// session as timed. TimeLeft and TimeLimit both start at the limit.
        /// </summary>
        public LevelSession(int totalNumberOfFragments, int timeLimit)
        {
            if (timeLimit == 0)
            {
                timed = false;
            }
            else
            {
                timed = true;
            }
            TotalNumberOfFragments = totalNumberOfFragments;
            TimeLeft = timeLimit;
            TimeLimit = timeLimit;
            TimeElapsed = 0f;
        }

        public bool timed;

        public int TotalNumberOfFragments { get; set; }
        public int FragmentsCollected { get; set; }
        public float TimeLimit { get; set; }
        public float TimeLeft { get; set; }
        public float TimeElapsed { get; set; }
    }

    private LevelSession levelSession;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        // Both counters check for a session, so Update does nothing before startNewSession.
        if (countingDown)
        {
            if (levelSession != null)
            {
                // With a 60-second limit at 60 frames per second, about 0.0167 is taken off each
                // frame and zero is reached after about 3600 frames.
                levelSession.TimeLeft -= Time.deltaTime;

                // The value is clamped to 0 and countingDown is cleared, so "Time Up" goes out on
                // one frame only.
                if (levelSession.TimeLeft <= 0f)
                {
                    countingDown = false;
                    levelSession.TimeLeft = 0f;
                    MessageDispatcher.SendMessage("Time Up");
                }
            }
        }

        // Elapsed time keeps growing while countingUp is set, even after the countdown has
        // stopped.
        if (countingUp)
        {
            if (levelSession != null)
            {
                levelSession.TimeElapsed += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Each getter returns 0 when no session exists.
    /// </summary>
    public float getLevelTimeLeft()
    {
        if (levelSession != null)
        {
            return levelSession.TimeLeft;
        }
        return 0f;
    }

    public float getLevelTime()
    {
        if (levelSession != null)
        {
            return levelSession.TimeElapsed;
        }
        return 0f;
    }

    /// <summary>
    /// The count is an int in the session and is returned as a float.
    /// </summary>
    public float getNumberOfFragments()
    {
        if (levelSession != null)
        {
            return levelSession.FragmentsCollected;
        }
        return 0f;
    }


    private void OnEnable()
    {
        MessageDispatcher.AddListener("Fragment Collected",
        increaseFragmentsCollected);

        MessageDispatcher.AddListener("Pause Count Down",
PauseCountDown);
        MessageDispatcher.AddListener("Start Count Down",
StartCountDown);
        MessageDispatcher.AddListener("Pause Timer",
PauseTimer);
        MessageDispatcher.AddListener("Start Timer",
StartTimer);
        MessageDispatcher.AddListener("Resume Timer",
ResumeTimer);
    }

    private void OnDisable()
    {
        MessageDispatcher.RemoveListener("Fragment Collected",
        increaseFragmentsCollected);
        MessageDispatcher.RemoveListener("Pause Count Down",
PauseCountDown);
        MessageDispatcher.RemoveListener("Start Count Down",
StartCountDown);
        MessageDispatcher.RemoveListener("Pause Timer",
PauseTimer);
        MessageDispatcher.RemoveListener("Start Timer",
StartTimer);
        MessageDispatcher.RemoveListener("Resume Timer",
ResumeTimer);
    }

    /// <summary>
    /// Starts both counters together, and only for timed sessions; an untimed session needs "Start
    /// Timer" to count elapsed time.
    /// </summary>
    public void StartCountDown(IMessage message)
    {
        if (levelSession.timed)
        {
            countingDown = true;
            countingUp = true;
        }
    }

    /// <summary>
    /// Starts only elapsed time and leaves the countdown as it is.
    /// </summary>
    public void StartTimer(IMessage message)
    {
        countingUp = true;
    }

    /// <summary>
    /// Stops both counters for timed sessions without setting pausedTime, so "Resume Timer" does
    /// not restart them.
    /// </summary>
    public void PauseCountDown(IMessage message)
    {
        if (levelSession.timed)
        {
            countingDown = false;
            countingUp = false;
        }
    }

    /// <summary>
    /// Stops elapsed time and records that it was running.
    /// </summary>
    public void PauseTimer(IMessage message)
    {
        if (countingUp)
        {
            pausedTime = true;
            countingUp = false;
        }
    }

    /// <summary>
    /// Restarts elapsed time only after a PauseTimer; the countdown is not touched.
    /// </summary>
    public void ResumeTimer(IMessage message)
    {
        if (pausedTime)
        {
            countingUp = true;
            pausedTime = false;
        }
    }

    /// <summary>
    /// Reading the session stops both counters as a side effect, so it freezes the final times.
    /// </summary>
    public LevelSession getLevelSession()
    {
        if (levelSession != null)
        {
            countingDown = false;
            countingUp = false;
            return levelSession;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Replaces any earlier session; FragmentsCollected starts at 0 and the counter flags keep
    /// their values.
    /// </summary>
    public void startNewSession(int totalNumberOfFragments, int timeLimit)
    {
        levelSession = new LevelSession(totalNumberOfFragments, timeLimit);
    }

    /// <summary>
    /// Each "Fragment Collected" message adds 1; messages that arrive before a session exists are
    /// dropped.
    /// </summary>
    private void increaseFragmentsCollected(IMessage message)
    {
        if (levelSession != null)
        {
            levelSession.FragmentsCollected++;
        }
    }
}
