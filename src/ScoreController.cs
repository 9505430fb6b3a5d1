/*
 * Holds a score and a game-mode index that survive scene loads, kept in one persistent instance.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    public static ScoreController main;

    public int currentScore;
    public int currentGameModeIndex;

    private void Awake()
    {
        if (main == null)
            main = this;
        else
        {
            // A second copy arriving with a new scene removes itself so the first one's values
            // survive.
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Read and reset: the first call returns the value, and later calls get 0 until it is set
    /// again.
    /// </summary>
    public int ConsumeScore()
    {
        int score = currentScore;
        currentScore = 0;
        return score;
    }

    public int ConsumeGameModeIndex()
    {
        int idx = currentGameModeIndex;
        currentGameModeIndex = 0;
        Debug.Log("MODE IS: " + idx);
        return idx;
    }
}
