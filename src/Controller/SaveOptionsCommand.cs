/*
 * Persists the options model's current state when the command runs.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

namespace Velterel.Controller
{
    public class SaveOptionsCommand : EventCommand
    {
        [Inject]
        public IOptionsModel OptionsModel { get; set; }

        public override void Execute()
        {
            OptionsModel.Save();
        }
    }
}
