namespace Velterel.Model
{
	public interface ICollectiblesModel
	{
		void Load();
		void Save();
		void Unlock(Area area, int index);
		void ResetParticlesFlag();
	}
}
