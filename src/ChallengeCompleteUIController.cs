/*
 * Plays the level-complete sequence. showScores stores the session and starts a chain in which
 * each tween or coroutine starts the next when it finishes: the title scales in, the panel fades
 * in, the labels appear, fragments count up, time counts up with a live score, and then the
 * best-score check and buttons run. Start fetches the leaderboard score into highScore, which
 * ShowTotalScore compares against. The score is fragments divided by seconds, times 1000, rounded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class ChallengeCompleteUIController : MonoBehaviour
{
    /// <summary>
    /// This must be set by showScores before the coroutines read FragmentsCollected and TimeElapsed
    /// from it.
    /// </summary>
    public LevelSessionController.LevelSession levelSession;

    public CanvasGroup challengeCompletePanel;
    public RectTransform challengeCompleteTransform;



    public TextMeshProUGUI numberOfFragmentsCollectedText;
    public TextMeshProUGUI timeElapsedText;
    public TextMeshProUGUI totalScoreText;
    public TextMeshProUGUI highScoreText;
    public TextMeshProUGUI newHighScoreTextLabel;

    public GameObject buttonPanel;

    /// <summary>
    /// Holds the counted-up fragment total, which the time animation later uses to compute the
    /// score.
    /// </summary>
    int numberOfFragmentsCollected;
    float timeElapsed;
    int totalScore;
    /// <summary>
    /// Stays 0 until the leaderboard callback delivers a score, so ShowTotalScore can tell whether
    /// it needs the local fallback.
    /// </summary>
    int highScore;

    public void showScores(LevelSessionController.LevelSession levelSession)
    {
        this.levelSession = levelSession;
        startAnimations();
    }


    void Start()
    {
        // The callback fills highScore only when a score comes back. If it hasn't arrived by the
        // time ShowTotalScore runs, highScore is still 0 and the PlayerPrefs value is used.
        GameManager.Instance.getHighScore(GameManager.Instance.currentLevel.levelName, (string leaderBoardName, UnityEngine.SocialPlatforms.IScore score) =>
        {
            if(score != null)
                highScore = (int)score.value;
        });
    }

    void startAnimations()
    {
        GameManager.Instance.CheckRating();

        challengeCompletePanel.alpha = 0;
        // A scale of (100, 0.5, 1) is the stretched, flattened start state that the later DOScale
        // tweens shrink back to one.
        challengeCompleteTransform.localScale = new Vector3(100f, 0.5f, 1);

        numberOfFragmentsCollectedText.transform.localScale = new Vector3(100f, 0.5f, 1);
        // The labels stay hidden until animateShowFragmentPoints turns them on, so their
        // placeholder text never shows.
        numberOfFragmentsCollectedText.enabled = false;

        timeElapsedText.transform.localScale = new Vector3(100f, 0.5f, 1);
        timeElapsedText.enabled = false;

        totalScoreText.transform.localScale = new Vector3(100f, 0.5f, 1);
        totalScoreText.enabled = false;

        highScoreText.gameObject.SetActive(false);
        newHighScoreTextLabel.gameObject.SetActive(false);
        
        buttonPanel.SetActive(false);



        animateChallengeComplete();

    }

    void animateChallengeComplete()
    {
        // The OnComplete callbacks are what order the steps; without them all the animations would
        // start at once.
        challengeCompleteTransform.DOScale(Vector3.one, 0.5f).OnComplete(() => animateShowChallengeCompletePanel());
    }


    void animateShowChallengeCompletePanel()
    {
        challengeCompletePanel.DOFade(1f, 1f).OnComplete(() => animateShowFragmentPoints());
    }

    void animateShowFragmentPoints()
    {
        totalScoreText.enabled = true;
        numberOfFragmentsCollectedText.enabled = true;
        timeElapsedText.enabled = true;

        timeElapsedText.transform.DOScale(Vector3.one, 0.3f);
        numberOfFragmentsCollectedText.transform.DOScale(Vector3.one, 0.3f);
        // The three 0.3 s tweens run together, and only the last one continues the chain.
        totalScoreText.transform.DOScale(Vector3.one, 0.3f).OnComplete(() => showFragmentScore());
    }

    public void showFragmentScore()
    {
        StartCoroutine(animateFragmentScore());
    }

    IEnumerator animateFragmentScore()
    {
        // A 0.005 s wait is shorter than a frame, so the count rises by about one per frame. For
        // example, 25 fragments take about 25 frames.
        float countdownAnimationFragmeDelay = .005f;
        AudioPlayer.Instance.playTextLoop(true);
        //Numeric animation
        numberOfFragmentsCollected = 0;
        numberOfFragmentsCollectedText.text = numberOfFragmentsCollected.ToString();

        yield return new WaitForSeconds(countdownAnimationFragmeDelay);

        // The loop ends with the shown count equal to FragmentsCollected. With zero fragments the
        // loop is skipped and 0 stays on screen.
        for (int i = 0; i < levelSession.FragmentsCollected; i++)
        {
            numberOfFragmentsCollected++;
            numberOfFragmentsCollectedText.text = numberOfFragmentsCollected.ToString();
            yield return new WaitForSeconds(countdownAnimationFragmeDelay);
        }
        AudioPlayer.Instance.playTextLoop(false);
        showSkillScore();
    }

    public void showSkillScore()
    {
        StartCoroutine(animateTimeElapsed());
    }

    IEnumerator animateTimeElapsed()
    {
        float countdownAnimationFragmeDelay = .005f;
        AudioPlayer.Instance.playTextLoop(true);
        timeElapsed = 0.0f;
        totalScore = numberOfFragmentsCollected;

        timeElapsedText.text = "0";
        // Before any time is counted, the score shown is fragments times 1000.
        totalScoreText.text = (numberOfFragmentsCollected * 1000).ToString();

        yield return new WaitForSeconds(countdownAnimationFragmeDelay);
        // Time steps by 0.5 s while i <= TimeElapsed, so the display can pass the real time. For
        // 1.2 s it shows 0.5, 1.0 and 1.5, then the lines after the loop snap it to 1.20.
        for (float i = 0.0f ; i <= levelSession.TimeElapsed ; i += 0.5f  )
        {
            timeElapsed += 0.5f;
            timeElapsedText.text = timeElapsed.ToString("N2");
            // An int divided by a float gives a float. With 10 fragments at 0.5 s the score is 10
            // / 0.5 * 1000 = 20000.
            totalScore = Mathf.RoundToInt(numberOfFragmentsCollected / timeElapsed * 1000);
            totalScoreText.text = totalScore.ToString();
            yield return new WaitForSeconds(countdownAnimationFragmeDelay);
        }
        timeElapsed =  levelSession.TimeElapsed;
        timeElapsedText.text = timeElapsed.ToString("N2");
        // This is the final score from the exact time. For 10 fragments in 12.5 s it is 10 / 12.5
        // * 1000 = 800.
        totalScore = Mathf.RoundToInt(numberOfFragmentsCollected / timeElapsed * 1000);
        totalScoreText.text = totalScore.ToString();
        AudioPlayer.Instance.playTextLoop(false);
        ShowTotalScore();
    }

    void ShowTotalScore()
    {
        // A zero from the leaderboard (or none yet) falls back to the local best stored under the
        // file name.
        if (highScore == 0)
        {
            highScore = PlayerPrefs.GetInt(GameManager.Instance.currentLevel.fileName, 0);
        }
        // A tie goes to the else branch, so matching the best score is treated as a new high
        // score, which is reported and saved.
        if (highScore > totalScore)
        {
            newHighScoreTextLabel.gameObject.SetActive(false);
            highScoreText.gameObject.SetActive(true);
            highScoreText.text = "Best  " + highScore.ToString();
        }
        else
        {
            AudioPlayer.Instance.playMusicOnce("HighScore");
            newHighScoreTextLabel.gameObject.SetActive(true);
            highScoreText.gameObject.SetActive(false);
            GameManager.Instance.reportHighScore(GameManager.Instance.currentLevel.levelName, totalScore);
            // Saved locally under the file name, where the level list reads it and where the next
            // run can fall back to it when the leaderboard gives nothing.
            PlayerPrefs.SetInt(GameManager.Instance.currentLevel.fileName, totalScore);
            animateHighScoreTextLabel();
        }
        // The buttons appear in both branches, without waiting for the high-score label animation.
        animateShowButtons();
    }


    void animateHighScoreTextLabel()
    {
        newHighScoreTextLabel.transform.localScale = new Vector3(100f, 0.5f, 1);
        // The label scales in, then pulses to 1.3 times its size, holds for two seconds and
        // settles back to 1.
        newHighScoreTextLabel.transform.DOScale(Vector3.one, 0.4f).OnComplete(() =>
        {
            var sequence = DOTween.Sequence();
            sequence.Append(newHighScoreTextLabel.transform.DOScale(Vector3.one * 1.3f, 0.2f)).AppendInterval(2f).Append(newHighScoreTextLabel.transform.DOScale(Vector3.one, 0.2f));
        });
    }

    void animateShowButtons()
    {
        buttonPanel.SetActive(true);
        buttonPanel.transform.localScale = new Vector3(100f, 0.5f, 1);
        buttonPanel.transform.DOScale(Vector3.one, 0.4f);
    }



}
