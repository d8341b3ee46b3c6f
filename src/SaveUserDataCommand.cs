/*
 * Saves the users model whenever this command executes.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

using Velterel.Model;
using Velterel.View;

public class SaveUserDataCommand : EventCommand
{

    [Inject]
    public IUsersModel UsersModel { get; set; }

    public override void Execute()
    {
        UsersModel.Save();
    }

}
