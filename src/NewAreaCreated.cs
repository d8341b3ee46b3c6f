/*
 * Handles creation of a new area view. It first forwards the event data as SetNewView, then reads
 * the area ID from it and makes it the current area.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using Velterel.Controller;
using Velterel.Model;
using Velterel.View;

public class NewAreaCreated : EventCommand
{

    [Inject]
    public IEvent Event { get; set; }

    [Inject]
    public IEnvironmentManager EnvironmentManager { get; set; }

    public override void Execute()
    {
        // The dispatch happens before the cast, so SetNewView listeners receive the data even if
        // it is not a PrevAreaData.
        dispatcher.Dispatch(ScreensEvent.SetNewView, Event.data);

        ScreensEventPayloads.PrevAreaData payload = (ScreensEventPayloads.PrevAreaData)Event.data;

        EnvironmentManager.SetCurrentArea(payload.AreaID);
    }
}
