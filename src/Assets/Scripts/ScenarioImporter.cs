/*
 * Loads scenario definitions from a remote listing and drives the start menu around them. With
 * importScenarios on and isScriptTested false, Start fetches the listing, keeps the JSON file
 * names and builds one button per scenario plus a default one; otherwise the start button goes
 * straight to StartGame. Choosing a server scenario downloads its JSON into GameData, resets
 * UserInfo and starts the game. Progress and errors go through optional pop-ups, and
 * IsProcessingWebResponse is true while a download coroutine runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts;
using SimpleJSON;
using System.Collections;

//for all WWW calls with pause
public class ScenarioImporter : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by all instances; when true, Start skips the download.
    /// </summary>
    public static bool isScriptTested = false;
    public bool importScenarios;


    public GameObject uiManager = null;

    // start menu screen fields
    [Header("Start Menu Screen")]
    public GameObject blackBackground;
    public GameObject welcomeScreen;
    public Animator animator;
    public Button startButton;

    // scenario menu screen fields
    [Header("Scenario Selection Screen")]
    public GameObject scenarioSelectionScreen;
    public Button scenarioButton;
    public Transform scenariosGrid;

    // avatar selection screen fields
    [Header("Avatar Selection Screen")]
    public GameObject avatarSelectionScreen;

    // pop-ups
    [Header("Pop-Ups")]
    public ErrorPopUp errorPopUp;
    public LoadingPopUp loadingPopup;

    // hidden
    [HideInInspector]
    public List<string> fileNames;
    /// <summary>
    /// Outcome of the last scenario download: success, a failed parse or a failed request.
    /// </summary>
    public enum LoadState { success, parseError, retrievalError };
    [HideInInspector]
    public LoadState ScenarioLoadState { get; private set; }
    public bool IsProcessingWebResponse { get; private set; }


    // const paths
    public static string pathToFileList = "https://api.github.com/repos/tallenia/SeriousGameData/contents/";
    public static string pathToServer = "https://raw.githubusercontent.com/tallenia/SeriousGameData/master/";

    void Start ()
    {

        IsProcessingWebResponse = false;
        if (!isScriptTested && importScenarios)
        {
            // On this path the start button gets its listener only inside the coroutine, after the
            // listing request ends.
            GetFileNames(pathToFileList, "json");
        }
        else
        {
            startButton.onClick.AddListener(() =>
            {
                StartGame();
            });
            welcomeScreen.SetActive(true);
        }
       
    }

    //Expected: get list of all the jsons in the server
    public void GetFileNames(string path, string fileExtension)
    {
        StartCoroutine(GetFileNamesCoroutine(path, fileExtension));
    }

    //called by punction above
    public IEnumerator GetFileNamesCoroutine(string path, string fileExtension)
    {
        IsProcessingWebResponse = true;
        List<string> listOfJsons = new List<string>();

        StartLoading("Retrieving Scenarios list");
        // The download fills the progress bar from 0 to 0.7 and the later steps move it on to 1.
        WWW www = new WWW(path);
        while (!www.isDone)
        {
            SetLoadingProgress(www.progress * 0.7f);
            yield return null;
        }

        if (www.error == null)
        {
            var textInput = www.text;
            JSONNode json_object = JSON.Parse(textInput);
            SetLoadingProgress(0.75f);
            yield return null;

            //foreach json file in folder
            foreach (KeyValuePair<string, JSONNode> row in json_object)
            {
                string fileName = row.Value["name"].Value;
                if (fileName.EndsWith("." + fileExtension))
                {
                    listOfJsons.Add(fileName);
                }
            }
            fileNames = listOfJsons;

            SetLoadingProgress(0.8f);
            yield return null;

            //load json files
            SetScenarios(listOfJsons);

            // save scenario slections to start button
            startButton.onClick.AddListener(() =>
            {
                scenarioSelectionScreen.SetActive(true);
            });
            SetLoadingProgress(1);
            yield return null;
            FinishLoading();
            welcomeScreen.SetActive(true);

        }
        else
        {
            // On failure there are no scenario buttons; clicking start shows an error whose
            // confirm action starts the game with the default scenario.
            fileNames = null;

            FinishLoading();
            welcomeScreen.SetActive(true);
            startButton.onClick.AddListener(() =>
            {
                ShowError("Retrival of scenarios failed.\nDefault scenario will be loaded\n(Endovascular Aneurysm Repair).",
                          () => { StartGame(); welcomeScreen.SetActive(true); },
                          false);

            });
            Debug.LogWarning("Retrival of scenarios failed: " + www.error);
        }
        IsProcessingWebResponse = false;
    }

    public void GetJson(string path)
    {
        StartCoroutine(GetJsonCoroutine(path));
    }

    //reads json from path
    public IEnumerator GetJsonCoroutine(string path)
    {
        IsProcessingWebResponse = true;
        Debug.Log("before new www");

        StartLoading("Retrieving Scenario");
        WWW www = new WWW(path);
        while (!www.isDone)
        {
            SetLoadingProgress(www.progress * 0.7f);
            yield return null;
        }
        if (www.error == null)
        {
            // The try holds no yield return, which C# forbids inside a try that has a catch, so
            // the progress steps come after it.
            try
            {
                Debug.Log("after new www, before yield");

                Debug.Log("after yield, before text");

                var textInput = www.text;
                // Set before parsing; if parsing or GameData.SetInstanceFromJson throws, the catch
                // changes it to parseError.
                ScenarioLoadState = LoadState.success;
                Debug.Log("after text");
                JSONNode input = JSON.Parse(textInput);
                Debug.Log("after parse");
                GameData.SetInstanceFromJson(input);
            }
            catch (Exception e)
            {
                // The flag is cleared here because yield break ends the coroutine before the reset
                // at its end.
                ScenarioLoadState = LoadState.parseError;
                IsProcessingWebResponse = false;
                 
                FinishLoading();
                ShowError("Processing the scenario failed.\nLoad default scenario (Endovascular Aneurysm Repair)?",
                          () => { StartGame(); welcomeScreen.SetActive(true); },
                          true);

                Debug.LogWarning("Processing the scenario failed: " + e.Message);
                
                yield break;
            }
            SetLoadingProgress(0.8f);
            yield return null;

            // UserInfo is reset only after the new scenario has parsed.
            UserInfo.getInstance().reset();

            Debug.Log("Finished reading json");
            SetLoadingProgress(0.9f);
            yield return null;
            FinishLoading();
            StartGame();

        }
        else
        {
            ScenarioLoadState = LoadState.retrievalError;
            FinishLoading();
            ShowError("Retrival of scenario failed.\nLoad default scenario (Endovascular Aneurysm Repair)?",
                      () => { StartGame(); welcomeScreen.SetActive(true); },
                      true);
            Debug.LogWarning("Retrival of scenario failed: " + www.error);
        }
        IsProcessingWebResponse = false;
    }

    //given scanarios, instantiate ui scenarioes buttons in the menu grid and make them clickable
    public void SetScenarios( List<string> scenarios )
    {
        // Buttons are cloned from the template into the grid, the default scenario first, then one
        // per name labelled with the text before its first dot ("demo.json" shows as "demo"). The
        // template is destroyed afterwards; with no template nothing is built.
        if (scenarioButton != null)
        {
            // add "Classic Scenario"
            Button classicButton = Instantiate(scenarioButton, scenariosGrid);
            classicButton.GetComponentInChildren<Text>().text = "Endovascular Aneurysm Repair";
            classicButton.onClick.AddListener(() => LoadDefaultScenario());
            // add server scenarios
            foreach (string scenario in scenarios)
            {
                Button newButton = Instantiate(scenarioButton, scenariosGrid);
                newButton.GetComponentInChildren<Text>().text = scenario.Substring(0, scenario.IndexOf('.'));
                // A foreach variable is fresh on each pass in C#, so each button loads its own
                // file.
                newButton.onClick.AddListener(() =>
                {
                    SelectScenario(pathToServer + scenario);
                });
            }
            Destroy(scenarioButton.gameObject);
        }
    }

    private void SelectScenario(string path)
    {
        GetJson(path);
    }

    private void LoadDefaultScenario() {
        // empty as the default scenario is already loaded
        StartGame();
    }

    private void StartGame() {

        // Does nothing without a uiManager; otherwise it hides the black background, shows the UI,
        // moves the camera to the avatar and opens avatar selection.
        if (uiManager != null) {
            blackBackground.SetActive(false);
            uiManager.SetActive(true);                
            uiManager.gameObject.GetComponent<CameraHandler>().MoveToAvatar();
            avatarSelectionScreen.SetActive(true);
            animator.Play("SwapDownStartMenu");
        }
    }

    /// <summary>
    /// This and the next three helpers make the pop-ups optional: each call is skipped when its
    /// pop-up is not assigned.
    /// </summary>
    private void StartLoading(string message)
    {
        if(loadingPopup != null)
        {
            loadingPopup.StartLoading(message);
        }    
    }

    private void SetLoadingProgress(float value)
    {
        if (loadingPopup != null)
        {
            loadingPopup.SetProgress(value);
        }
    }

    private void FinishLoading()
    {
        if (loadingPopup != null)
        {
            loadingPopup.FinishLoading();
        }
    }

    private void ShowError(string message, Action func, bool showCancelButton)
    {
        if (errorPopUp != null)
        {
            errorPopUp.Show(message, func, showCancelButton);
        }
    }

}
