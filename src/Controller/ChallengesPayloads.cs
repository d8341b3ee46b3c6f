/*
 * Payload classes for the challenge events. One carries the area and animal of a view together
 * with an optional result callback. The other carries the table data, area, candidate animals and
 * correct answer needed to open a challenge.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Velterel.Model;

namespace Velterel.Controller
{
    public class ChallengesPayloads
    {
        public class ChallengeAnimalView
        {
            public ChallengeAnimalView(Area area, int animal, Action<bool> commandCallback = null)
            {
                Area = area;
                Animal = animal;
                CommandCallback = commandCallback;
            }

            public Area Area { get; private set; }

            public int Animal { get; private set; }

            /// <summary>
            /// The callback receives true when the view started a challenge and false otherwise. It
            /// may be null.
            /// </summary>
            public Action<bool> CommandCallback;
        }

        public class StartChallengeInfo
        {
            public ChallengesModel.ChallengeTableData ChallengeData { get; private set; }

            public Area Area;

            public List<int> Animals { get; private set; }

            public int CorrectAnimal { get; private set; }

            public StartChallengeInfo(ChallengesModel.ChallengeTableData challengeData, Area area, List<int> animals, int correctAnimal)
            {
                ChallengeData = challengeData;
                Area = area;
                Animals = animals;
                CorrectAnimal = correctAnimal;
            }

            /// <summary>
            /// This is not set by the constructor; ChallengeAnimalViewedCommand assigns it after
            /// the payload is created.
            /// </summary>
            public IUsersModel UsersModel { get; set; }
        }
    }
}
