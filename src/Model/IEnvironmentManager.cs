namespace Velterel.Model
{
	public interface IEnvironmentManager
	{
		Area GetCurrentArea();
		void SetCurrentArea(Area area);
	}
}
