/*
 * Tracks progress through two first-launch guided tutorials using lists held on User. The fair
 * tutorial stores the ids of passed steps, written through UsersModel. The museum tutorial stores
 * the indices of animals whose full action sequence has played. On any launch after the first, the
 * fair tutorial counts as completed and the museum tutorial as inactive. The current fair step is
 * worked out from the stored ids on each call and is not cached.
 */
using Velterel.View;
using Velterel.Constants;
using Velterel.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GuidedTutorial
{
    public static GuidedTutorialEnum GetFairGuidedTutorialStep()
    {
        if (WasFairTutorialCompleted())
        {
            return GuidedTutorialEnum.Completed;
        }
        else
        {
            List<int> ids = User.GuidedExpFairProgress;
            if (ids.IndexOf((int)GuidedTutorialEnum.Completed) != -1)
            {
                return GuidedTutorialEnum.Completed;
            }

            // Enum.GetValues returns values in ascending numeric order, so the first non-zero
            // value missing from the ids is the next step; if the enum held 0, 1, 2, 3 and the ids
            // were {1, 2}, the value 3 would be returned.
            GuidedTutorialEnum[] values = (GuidedTutorialEnum[])System.Enum.GetValues(typeof(GuidedTutorialEnum));
            for (int i = 0; i < values.Length; i++)
            {
                if ((int)values[i] == 0)
                {
                    continue;
                }

                if (ids.IndexOf((int)values[i]) == -1)
                {
                    return values[i];
                }
            }
        }

        // Reached only when the loop finds no missing non-zero value.
        return GuidedTutorialEnum.MusicalBand;
    }

    public static bool WasFairTutorialStarted()
    {
        var progress = User.GuidedExpFairProgress;
        return progress != null && progress.Count > 0;
    }

    public static bool WasFairTutorialCompleted()
    {
		if(Config.LAUNCH_NUMBER > 1)
		{
			return true;
		}
		else
		{
			List<int> ids = User.GuidedExpFairProgress;
			return ids != null && ids.Count > 0 && ids.IndexOf((int)GuidedTutorialEnum.Completed) != -1;
		}
    }

    public static void SetStepAsPassed(GuidedTutorialEnum step)
    {
        UsersModel.SetFairGuidedTutorialStepPassed((int)step);
    }

    public static void FinishTutorial()
    {
        UsersModel.SetFairGuidedTutorialStepPassed((int)GuidedTutorialEnum.Completed);
    }

    public static bool IsLastTutorialStep()
    {
        // True while the next pending fair step is RightArrowHighlight, meaning that step has not
        // been passed yet.
        return GetFairGuidedTutorialStep() == GuidedTutorialEnum.RightArrowHighlight;
    }

    public static bool IsMuseumTutorialActive()
    {
        if (Config.LAUNCH_NUMBER <= 1)
        {
            var progress = User.GuidedExpMuseumProgress;
            return progress.Count < BaseAreaAnimals.AnimalsCountInArea;
        }
        return false;
    }

    public static void CheckIncreaseGuidedExperience(int currentAnimalIndex, int animationIndex)
    {
        // An animal is recorded once, when its final action index plays, so progress grows toward
        // AnimalsCountInArea and then turns the museum tutorial off.
        if (IsMuseumTutorialActive() && animationIndex == BaseAnimalItem.TotalAnimalActionsCount - 1 && !User.GuidedExpMuseumProgress.Contains(currentAnimalIndex))
        {
            User.GuidedExpMuseumProgress.Add(currentAnimalIndex);
        }
    }

    public static bool IsGuidedExperienceActiveForAnimal(int currentAnimalIndex)
    {
        if (!IsMuseumTutorialActive()) return false;

        var progress = User.GuidedExpMuseumProgress;
        return progress.Count == 0 || !progress.Contains(currentAnimalIndex);
    }
}
