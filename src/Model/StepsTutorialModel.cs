/*
 * Tracks a linear tutorial as an index into five fixed step IDs plus a progress counter, with both
 * stored in PlayerPrefs. Load must run first, since it builds the step list that
 * GetCurrentStepData and CompleteCurrentStep index into. Each CompleteCurrentStep call either
 * raises the counter on the click-animal step or moves to the next step, and then saves.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Velterel.Model
{

public class StepsTutorialModel : IStepsTutorialModel
{
    private const string STEPS_TUTORIAL_INDEX_KEY = "PlayerStepsTutorialIndex";
    private const string STEPS_TUTORIAL_PROGRESS_KEY = "PlayerStepsTutorialProgress";
    private const int STEP_CLICK_ANIMAL_COUNT = 10;

    /// <summary>
    /// The list order defines the tutorial sequence, and currentStepIndex is a position in it.
    /// </summary>
    private List<string> steps;
    private int currentStepIndex;
    private int currentStepProgress;


    public static string STEP_CLICK_AREA = "tutorial_step_click_area";
    public static string STEP_CLICK_ANIMAL = "tutorial_step_click_animal";
    public static string STEP_CLICK_RIGHT_TO_FAIR = "tutorial_step_click_right_to_fair";
    public static string STEP_OPEN_MUSICBAND = "tutorial_step_open_musicband";
    public static string STEP_CLICK_RIGHT_ARROW = "tutorial_step_click_right_arrow";


    #region Public API
    public void Load()
    {
        InitSteps();
        currentStepIndex = PlayerPrefs.GetInt(STEPS_TUTORIAL_INDEX_KEY, 0);
        currentStepProgress = PlayerPrefs.GetInt(STEPS_TUTORIAL_PROGRESS_KEY, 0);
    }

    public void Save()
    {
        PlayerPrefs.SetInt(STEPS_TUTORIAL_INDEX_KEY, currentStepIndex);
        PlayerPrefs.SetInt(STEPS_TUTORIAL_PROGRESS_KEY, currentStepProgress);
    }

    /// <summary>
    /// An index outside the list, including steps.Count after the last step completes, is logged
    /// and reported as the first step with the current progress.
    /// </summary>
    public StepData GetCurrentStepData()
    {
        StepData resultData = null;

        if(currentStepIndex < 0 || currentStepIndex > steps.Count - 1)
        {
            ProfilerUtils.Log("Error: tutorial step index is out of range", 0, 100);
            resultData = new StepData(steps[0], currentStepProgress);
            return resultData;
        }         

        resultData = new StepData(steps[currentStepIndex], currentStepProgress);
        return resultData;
    }

    /// <summary>
    /// On the click-animal step, progress climbs from 0 to 9, and the tenth completion moves on
    /// with progress reset: for example, progress 9 advances the index from 1 to 2. Every other
    /// step advances at once, and the index has no upper bound here.
    /// </summary>
    public void CompleteCurrentStep()
    {
        if (currentStepIndex == steps.IndexOf(STEP_CLICK_ANIMAL))
        {
            if(currentStepProgress < 9)
            {
                currentStepProgress++;
            }
            else
            {
                currentStepIndex++;
                currentStepProgress = 0;
            }
        }
        else
        {
            currentStepIndex++;
            currentStepProgress = 0;
        }      

        Save();
    }


    #endregion

    #region Private methods

    private void InitSteps()
    {
        steps = new List<string>();

        steps.Add(STEP_CLICK_AREA);
        steps.Add(STEP_CLICK_ANIMAL);
        steps.Add(STEP_CLICK_RIGHT_TO_FAIR);
        steps.Add(STEP_OPEN_MUSICBAND);
        steps.Add(STEP_CLICK_RIGHT_ARROW);
    }
    #endregion
}

/// <summary>
/// A snapshot of the current step ID and progress; changing it does not affect the model.
/// </summary>
public class StepData
{
    public string StepId;
    public int StepProgress;

    public StepData(string stepId, int stepProgress)
    {
        StepId = stepId;
        StepProgress = stepProgress;
    }
}
}
