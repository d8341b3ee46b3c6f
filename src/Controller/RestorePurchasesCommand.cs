/*
 * Asks the purchases service to restore purchases. The command takes no input and does no further
 * work itself.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Service;
using Velterel.View;
using Velterel.Model;

namespace Velterel.Controller
{
    public class RestorePurchasesCommand : EventCommand
    {
        [Inject]
        public IPurchasesService PurchasesService {
            get;
            set;
        }

        public override void Execute()
        {
            PurchasesService.RestorePurchases();
        }
    }
}
