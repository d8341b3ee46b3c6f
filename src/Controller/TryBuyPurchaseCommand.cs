/*
 * Starts a purchase attempt for the product ID taken from the event data's ToString result. Null
 * data throws before the service is called.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Service;
using Velterel.Model;

namespace Velterel.Controller
{
    public class TryBuyPurchaseCommand : EventCommand
    {
        [Inject]
        public IPurchasesService PurchasesService
        {
            get;
            set;
        }

        [Inject]
        public IEvent Event { get; set; }

        public override void Execute()
        {
            PurchasesService.TryBuyPurchase(Event.data.ToString());
        }
    }
}
