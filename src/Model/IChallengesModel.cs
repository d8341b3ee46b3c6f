using static Velterel.Controller.ChallengesPayloads;

namespace Velterel.Model
{
	public interface IChallengesModel
	{
		void Initialize();
		int CompleteChallenge(int challengeIndex);
		bool HasChallengeByIndex(int challengeIndex);
		int NearestCardIndex(int currentIndex);
		StartChallengeInfo ViewedAnimal(Area area, int animalIndex, int nextChallengeIndex);
	}
}
