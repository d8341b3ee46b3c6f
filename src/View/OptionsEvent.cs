namespace Velterel.View
{
	public enum OptionsEvent
	{
		HomeClicked,
		WantResetStats,
		WantChooseLanguage,
		WantEditUsers
	}
}
