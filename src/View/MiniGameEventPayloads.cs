/*
 * Payload classes for mini-game events. Their properties have private setters, so only the
 * constructors set them. BaseMiniGameMediatorLogic casts MustShowOutro data and reads only its
 * Progress.
 */
namespace Velterel.View
{
    public class MiniGameEventPayloads
    {
        public class HomeClicked
        {
            public HomeClicked(Model.MiniGame miniGame, bool isFinished)
            {
                MiniGame = miniGame;
                IsFinished = isFinished;
            }

            public Model.MiniGame MiniGame { get; private set; }
            public bool IsFinished { get; private set; }
        }

        /// <summary>
        /// Area here is a string, not the Area enum used elsewhere, so it cannot be passed where an
        /// Area is expected without converting it.
        /// </summary>
        public class MustShowOutro
        {
            public MustShowOutro(int progress, string area, Model.MiniGame miniGame)
            {
                Progress = progress;
                MiniGame = miniGame;
                Area = area;
            }

            public int Progress { get; private set; }
            public Model.MiniGame MiniGame { get; private set; }
            public string Area { get; private set; }
        }
    }
}
