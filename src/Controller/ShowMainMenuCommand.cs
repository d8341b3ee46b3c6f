/*
 * Closes any locked overlay, then opens the main menu, flagging the very first menu shown on the
 * app's first launch.
 */
using Velterel.Model;
using Velterel.View;
using strange.extensions.command.impl;

namespace Velterel.Controller
{
	public class ShowMainMenuCommand : EventCommand
	{
		/// <summary>
		/// Static, so every instance shares it; it stays true only until the first Execute in this
		/// process. With AppEnteredTimes of 1, the first call sends (true, true) and later calls
		/// send (false, false); with 3, the first call sends (false, true).
		/// </summary>
		private static bool _isShowingMenuFirstTime = true;

		[Inject]
		public ILocalNotificationsModel LocalNotificationsModel { get; set; }

		public override void Execute()
		{
			dispatcher.Dispatch(ScreensEvent.MustCloseLockedOverlay);

			bool firstLaunch = (LocalNotificationsModel.AppEnteredTimes == 1);
			Constants.Config.IS_FIRST_LAUNCH = firstLaunch && _isShowingMenuFirstTime;

			var payload = new MainMenuPayloads(firstLaunch && _isShowingMenuFirstTime, _isShowingMenuFirstTime);
			_isShowingMenuFirstTime = false;

			dispatcher.Dispatch(ScreensEvent.MustOpenMainMenu, payload);
		}
	}
}

public class ShowMainMenuUI : strange.extensions.command.impl.EventCommand
{
	public override void Execute(){}
}
