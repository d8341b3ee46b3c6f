/*
 * Strange IoC EventMediator holding an injected MatchItPieceView; OnRegister, OnDestroy (after a
 * null check on View) and PieceSelectedHandler have empty bodies, so it reacts to nothing.
 */
using Velterel.Constants;
using Velterel.Controller;
using static Velterel.Controller.MiniGamePayloads;
using Velterel.View.Utils;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

using UnityEngine;
using UnityEngine.EventSystems;

public class MatchItPieceMediator : EventMediator
{
    [Inject]
    public MatchItPieceView View { get; set; }

    public override void OnRegister()
    {
    }

    void OnDestroy()
    {
        if (View != null)
        {
        }
    }

    void PieceSelectedHandler(IEvent payload)
    {
    }
}
