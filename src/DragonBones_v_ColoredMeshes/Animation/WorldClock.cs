using System.Collections.Generic;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Animation {
	//Advances every animatable added to it; the game advances Clock once a frame
	public class WorldClock {
		public static readonly WorldClock Clock = new WorldClock();

		private List<IAnimatable> _animatables = new List<IAnimatable>();

		public void Add (IAnimatable animatable) {
			if (animatable != null && !_animatables.Contains(animatable)) {
				_animatables.Add(animatable);
			}
		}

		//Safe while advancing: the place is emptied and dropped after the pass
		public void Remove (IAnimatable animatable) {
			int index = animatable == null ? -1 : _animatables.IndexOf(animatable);
			if (index >= 0) {
				_animatables[index] = null;
			}
		}

		public void AdvanceTime (float passedTime) {
			int count = _animatables.Count;
			for (int i = 0; i < count; i++) {
				if (_animatables[i] != null) {
					_animatables[i].AdvanceTime(passedTime);
				}
			}
			_animatables.RemoveAll(animatable => animatable == null);
		}
	}
}
