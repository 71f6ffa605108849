/*
 * Holds the expected answers for one gameplay phase, read from the game data's correct phase info
 * when it is constructed, together with a count of prompts used and a cursor through the list of
 * correct prompts. phaseNum is 1-based, so phase 1 reads correctPhaseInfo[0]. The getters return
 * the stored values unchanged. getNextCorrectPrompt walks the prompt list once and returns null
 * when the list is missing or used up.
 */
using Assets.Scripts;
using UnityEngine;

public class PhaseInfo
{
    private int phaseNum;
    /// <summary>
    /// Starts at zero and is raised only by addPrompt.
    /// </summary>
    private int numOfPrompts;
    private int promptIndex;

    private PhaseInfoForScoring infoForScore;

    private bool shouldDoRoadmap;
    private string[] correctPrompt;
    private int correctRAO;
    private int correctCaud;
    private int correctZoom;
    private int correctCollimation;
    private UserInfo.Quality correctQuality;
    private UserInfo.SIDPos correctSID;
    private int correctBed;

    public PhaseInfo(int phaseNum)
    {
        this.phaseNum = phaseNum;
        promptIndex = 0;
        
        // The values are read once here, so later reassignments of these fields in the game data
        // are not picked up.
        infoForScore = GameData.GetInstance().correctPhaseInfo[phaseNum -1];

        shouldDoRoadmap = infoForScore.shouldDoRoadmap;
        correctPrompt = infoForScore.correctPrompt;
        correctRAO = infoForScore.correctRAO;
        correctCaud = infoForScore.correctCaud;
        correctZoom = infoForScore.correctZoom;
        correctCollimation = infoForScore.correctCollimation;
        correctQuality = infoForScore.correctQuality;
        correctSID = infoForScore.correctSID;
        correctBed = infoForScore.correctBed;
    }

    internal void addPrompt()
    {
        numOfPrompts ++;
    }

    internal int getPhaseNum()
    {
        return phaseNum;
    }

    internal int getPromptsUsedCount()
    {
        return numOfPrompts;
    }

    internal bool ShouldDoRoadmap()
    {
        return shouldDoRoadmap;
    }

    internal int getCorrectRAO()
    {
        return correctRAO;
    }

    internal int getCorrectCaud()
    {
        return correctCaud;
    }

    internal int getCorrectZoom()
    {
        return correctZoom;
    }

    internal UserInfo.SIDPos getCorrectSID()
    {
        return correctSID;
    }

    internal UserInfo.Quality getCorrectQuality()
    {
        return correctQuality;
    }

    internal int getCorrectCollimation()
    {
        return correctCollimation;
    }

    internal int getCorrectBed()
    {
        return correctBed;
    }

    internal string getNextCorrectPrompt()
    {
        // With three prompts, successive calls return them in order, then null on the fourth and
        // every later call; the index never resets.
        if(correctPrompt == null || promptIndex >= correctPrompt.Length)
        {
            return null;
        }

        return correctPrompt[promptIndex++];
    }

    internal int getNumberOfCorrectPrompts()
    {
        // Counts all correct prompts, however many have already been handed out.
        return correctPrompt.Length;
    }
}
