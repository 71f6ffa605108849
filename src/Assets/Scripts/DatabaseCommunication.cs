/*
 * Posts a score to the URL in pathToServer as the form field "score", inside a coroutine that
 * waits for the request to finish and then logs the outcome.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// class for sending the player's score to the score server
    /// </summary>
    public class DatabaseCommunication
    {
        public static string pathToServer = "https://gamedata.example/score";

        public IEnumerator SendScoreToServer(int score)
        {
            WWWForm form = new WWWForm();
            form.AddField("score", score);
            WWW www = new WWW(pathToServer, form);
            yield return www;
            // The request counts as failed only when error is not null; either way the outcome is
            // only logged, and the caller gets nothing back.
            if (www.error != null)
            {
                Debug.LogWarning("Sending the score failed: " + www.error);
            }
            else
            {
                Debug.Log("Score sent: " + score);
            }
        }
    }
}
