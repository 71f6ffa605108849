/*
 * Downloads game data JSON once at startup and passes the parsed result to GameData. The static
 * finished flag is set on success and on a failed request, so other code can poll it to know when
 * loading is over.
 */
using System.Collections;
using UnityEngine;
using SimpleJSON;


using Assets.Scripts;

public class InitializeGameData : MonoBehaviour
{
    public static string pathToServer = "https://gamedata.example/SeriousGameData/master/data.json";

    public static bool finished = false;

    void Start()
    {
        StartCoroutine(ReadFromServer());
    }

    private IEnumerator ReadFromServer()
    {
        Debug.Log("before new www");
        var www = new WWW(pathToServer);
        Debug.Log("after new www, before yield");
        // Resumes once the request completes or fails.
        yield return www;//wait for an answer
        if (www.error != null)
        {
            // the built-in scenario stays
            Debug.LogWarning("Retrieval of game data failed: " + www.error);
            // On failure GameData is not touched, so the data it already holds stays in use.
            finished = true;
            yield break;
        }
        Debug.Log("after yield, before text");
        var jsonString = www.text;
        Debug.Log("after text");

        var jsonResponse = JSON.Parse(jsonString);
        

        Debug.Log("hopefully get here");
        GameData.SetInstanceFromJson(jsonResponse);

        finished = true;
    }

}
