/*
 * Represents one puzzle tile, either a movable piece or a fixed slot, shown with an animal mesh
 * and driven by touch. Initialize stores the kind and animal, loads the mesh from Resources, and
 * routes the TouchDispatcher callbacks. Touches on unlocked pieces are forwarded as selection or
 * drop through OnSelected and OnDropped. The owning view reads Type, Animal, Collider and
 * InitialPosition to match, snap or reset the tile, and locks it once it is placed.
 */
using UnityEngine;
using System;

using Velterel.Constants;
using Velterel.Model;
using Velterel.Utils;
using Velterel.View.Components;
using Velterel.View.Utils;


namespace Velterel.View
{
	public class PuzzleItem : MonoBehaviour
	{
        private const string MESHES_DIR = "Meshes/MiniGames/Puzzle/";

        [SerializeField]
        private MeshFilter _meshFilter;

        [SerializeField]
        private TouchDispatcher _touchDispatcher;

        [SerializeField]
        private BoxCollider2D _collider;

        // data
        private PuzzleGameView.PuzzleObjectType _type;
        private int _animal;
        private bool _isLocked;
        private Vector3 _initialPosition;

		// Use this for initialization
		void Start ()
		{
            // Records the spawn position used to send a piece back after a wrong drop. Start runs
            // after the object has been created under its placeholder, so this is the
            // placeholder's position.
            _initialPosition = transform.position;
		}

        // properties
        public PuzzleGameView.PuzzleObjectType Type
        {
            get
            {
                return _type;
            }
        }

        public BoxCollider2D Collider
        {
            get
            {
                return _collider;
            }
        }

        public int Animal
        {
            get
            {
                return _animal;
            }
        }

        public Vector3 InitialPosition
        {
            get
            {
                return _initialPosition;
            }
        }

        /// <summary>
        /// Both callbacks are assigned by the owning view and are invoked without null checks.
        /// </summary>
        public Action<PuzzleItem, Vector3> OnSelected;
        public Action<PuzzleItem, Vector3> OnDropped;

        public void Initialize(Area area, PuzzleGameView.PuzzleObjectType type, int animal)
        {
            // _type must be set before the mesh is loaded, because GetMeshName reads it to choose
            // the slot variant.
            _type = type;
            _animal = animal;
            
            var mesh = Resources.Load<Mesh>(MESHES_DIR + GetMeshName(area, animal));
            _meshFilter.mesh = mesh;

            _touchDispatcher.OnTouched = OnTouchedHandler;
            _touchDispatcher.OnSwipe = OnSwipeHandler;
            _touchDispatcher.OnTouchUp = OnTouchUpHandler;
        }

        public void OnDestroy()
        {
        }

        public void Lock()
        {
            _isLocked = true;
        }

        public bool IsLocked()
        {
            return _isLocked;
        }

        string GetMeshName(Area area, int animal)
        {
            var animalNames = Config.GetAreaAnimals(area.ToString());
            var animalName = animalNames[animal];

            // The resource name is the area name plus the animal name, with "Empty" added for
            // slots, so slots and pieces for one animal load different meshes.
            return area.ToString() + animalName.ToString() + (_type == PuzzleGameView.PuzzleObjectType.Slot ? "Empty" : string.Empty);
        }

        private Vector3 GetTouchPos()
        {
            Vector3 inputPosition = Vector3.zero;

            if (Input.touchCount > 0)
            {
                inputPosition = Input.GetTouch(0).position;
            }

            var localMousePosition = Camera.main.ScreenToWorldPoint(inputPosition);
            return localMousePosition;
        }
            
        #region DRAG
        private void OnTouchedHandler(object data, float time, int touchesCount)
        {
            // Slots and locked pieces ignore all touch events, so only loose pieces can be
            // dragged.
            if (_isLocked || _type == PuzzleGameView.PuzzleObjectType.Slot)
            {
                return;
            }

            var pos = GetTouchPos();
            OnSelected(this, pos);
        }

        /// <summary>
        /// Both a swipe and a touch-up count as a drop. If both arrive for one gesture, the second
        /// is dropped only if the first did not lock the piece.
        /// </summary>
        private void OnSwipeHandler(TouchUtil.SwipeDirection swipeDirection)
        {
            if (_isLocked || _type == PuzzleGameView.PuzzleObjectType.Slot)
            {
                return;
            }

            var pos = GetTouchPos();
            OnDropped(this, pos);
        }        

        private void OnTouchUpHandler(object data)
        {
            if (_isLocked || _type == PuzzleGameView.PuzzleObjectType.Slot)
            {
                return;
            }

            var pos = GetTouchPos();
            OnDropped(this, pos);
        }
        #endregion
	}
}
