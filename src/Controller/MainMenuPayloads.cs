/*
 * Immutable pair of flags passed when opening the main menu: whether to show the tutorial and
 * whether this is the menu's first showing.
 */
using UnityEngine;

namespace Velterel.Controller
{
    public class MainMenuPayloads
    {
        public MainMenuPayloads(bool _showTutorial, bool _showingMainMenuFirstTime)
        {
            this.showTutorial = _showTutorial;
            this.showingMainMenuFirstTime = _showingMainMenuFirstTime;
        }

        public bool showTutorial { get; private set; }
        public bool showingMainMenuFirstTime { get; private set; }
    }
}
