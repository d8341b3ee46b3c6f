/*
 * Opens the collectibles screen by dispatching MustOpenCollectibles with the whole incoming event
 * object as its data, then resets the collectibles model's particles flag.
 */
using Velterel.Model;
using Velterel.View;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Velterel.Controller
{
	public class ShowCollectiblesCommand : EventCommand
	{
		[Inject]
		public IEvent Event { get; set; }

		[Inject]
		public ICollectiblesModel collectiblesModel { get; set; }

		public override void Execute()
		{
			dispatcher.Dispatch(ScreensEvent.MustOpenCollectibles, Event);
			collectiblesModel.ResetParticlesFlag();
		}
	}
}
