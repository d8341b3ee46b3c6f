/*
 * Builds a Ferris wheel from generated meshes and turns it continuously. A static frame of two
 * legs and a rim goes on the serialized mesh filter, with a rotating spoke-and-hub child and eight
 * cabin children. Update spins the spoke child, then moves every cabin to the end of a spoke
 * without rotating it, so the cabins orbit with the wheel while staying upright. Awake caches
 * _transform before the create methods parent children to it.
 */
using UnityEngine;
using Velterel.View.Utils;
using static Velterel.View.Utils.MeshUtil;

namespace Velterel.View
{
    public class FortuneWheel : MonoBehaviour
    {
        [SerializeField]
        private MeshFilter _meshFilter;
        private Transform _animatedPart;
        private Transform _transform;
        /// <summary>
        /// Indices 0 to 3 hold cabins at spoke angles 0, 45, 90 and 135 degrees, and index i + 4
        /// holds the cabin opposite index i.
        /// </summary>
        private readonly Transform[] _cabins = new Transform[8];

        private const float Radius = 2.15f;
        private const float Speed = 8;

        private static readonly Color DarkWhite = ColorUtil.FromHex("EFEFE9");
        private static readonly Color Gray = ColorUtil.FromHex("B7B7B7");
        private static readonly Color LightRed = ColorUtil.FromHex("EA4D36");
        private static readonly Color DarkRed = ColorUtil.FromHex("C24816");
        private static readonly Color Blue = ColorUtil.FromHex("B8F2FF");

        private void Awake()
        {
            _transform = gameObject.transform; 

            CreateBasePart();
            CreateAnimatedPart();
            CreateCabins();
        }

        private void Update()
        {
            // Negative z rotation turns the spokes clockwise at Speed degrees per second, 8 here,
            // so one turn takes 45 seconds.
            _animatedPart.Rotate(0, 0, -Time.deltaTime * Speed);

            // The angle is read back from the spoke child each frame, so the cabins follow its
            // actual rotation. localEulerAngles wraps to 0-360, which leaves sine and cosine
            // unchanged.
            var animPartAngle = _animatedPart.localEulerAngles.z * Mathf.Deg2Rad;
            for (var i = 0; i < 4; i++)
            {
                var angle = animPartAngle + Mathf.PI / 4 * i;
                var pos = new Vector2(Radius * Mathf.Cos(angle), Radius * Mathf.Sin(angle));
                // At a spoke angle of 0 the pair lands at (2.15, 0) and (-2.15, 0). A z of -0.02
                // keeps the cabins at a different depth from the spokes at -0.01 and the frame at
                // 0.
                _cabins[i].localPosition = new Vector3(pos.x, pos.y, 0 - 1 * 0.02f);
                _cabins[i+4].localPosition = new Vector3(-pos.x, -pos.y, 0 - 1 * 0.02f);
            }
        }

        private void CreateBasePart()
        {
            var mesh = new Mesh();
            var mm = new MetaMesh();

            AddLine(mm, Vector3.zero, new Vector3(1.225f, -3.5f), 0.18f, DarkWhite, true, 6);
            AddLine(mm, Vector3.zero, new Vector3(-1.225f, -3.5f), 0.18f, DarkWhite, true, 6);

            // The ring spans radii 2.06 to 2.24, centred on the 2.15 radius where the spokes end
            // and the cabins hang.
            AddRing(mm, 2.06f, 2.24f, DarkWhite, 48);
            ApplyFor(mesh, mm);
            _meshFilter.mesh = mesh;
        }

        private void CreateAnimatedPart()
        {
            var mesh = new Mesh();
            var mm = new MetaMesh();
            AddAnimatedPart(mm);
            ApplyFor(mesh, mm);

            _animatedPart = ViewUtil.CreateSimpleMesh("AnimatedPart", mesh).transform;
            _animatedPart.SetParent(_transform, false);
            _animatedPart.localPosition = Vector3.back * 0.01f;
        }

        private void CreateCabins()
        {
            var mesh = new Mesh();
            var mm = new MetaMesh();
            AddCabin(mm);
            ApplyFor(mesh, mm);

            for (var i = 0; i < 4; i++)
            {
                var angle = Mathf.PI / 4 * i;
                var pos = new Vector2(Radius * Mathf.Cos(angle), Radius * Mathf.Sin(angle));
                _cabins[i] = ViewUtil.CreateSimpleMesh("Cabin", mesh).transform;
                _cabins[i].SetParent(_transform, false);
                _cabins[i].localPosition = new Vector3(pos.x, pos.y, 0 - 1 * 0.02f);
                _cabins[i + 4] = ViewUtil.CreateSimpleMesh("Cabin", mesh).transform;
                _cabins[i + 4].SetParent(_transform, false);
                _cabins[i + 4].localPosition = new Vector3(-pos.x, -pos.y, 0 - 1 * 0.02f);
            }
        }

        private void AddAnimatedPart(MetaMesh metaMesh)
        {
            for (var i = 0; i < 4; i++)
            {
                // Each line runs from a point on the radius to its opposite, so four lines give
                // eight spokes 45 degrees apart, matching the cabin positions.
                var angle = Mathf.PI / 4 * i;
                var startPoint = new Vector2(Radius * Mathf.Cos(angle), Radius * Mathf.Sin(angle));
                var endPoint = -startPoint;
                AddLine(metaMesh, startPoint, endPoint, 0.1f, DarkWhite, false, 12);
            }

            AddCircle(metaMesh, Vector2.zero, 0.35f, Gray, 16);
            AddCircle(metaMesh, Vector2.zero, 0.12f, DarkWhite, 16);
        }

        private void AddCabin(MetaMesh metaMesh)
        {
            AddLine(metaMesh, new Vector2(-0.45f, 0), new Vector2(0.45f, 0), 0.1f, DarkRed, false, 12);

            AddLineHalfRounded(metaMesh, new Vector2(0.15f, -0.2f), new Vector2(-0.15f, -0.2f), 0.3f, LightRed, 6);

            AddLine(metaMesh, new Vector2(-0.241f, 0.05f), new Vector2(-0.241f, 0.32f), 0.418f, Blue, false, 12);
            AddLine(metaMesh, new Vector2(0.241f, 0.05f), new Vector2(0.241f, 0.32f), 0.418f, Blue, false, 12);
            AddLineHalfRounded(metaMesh, new Vector2(-0.17f, 0.46f), new Vector2(0.17f, 0.46f), 0.28f, Blue, 6);

            AddLine(metaMesh, new Vector2(0, 0.05f), new Vector2(0, 0.4f), 0.064f, LightRed, false, 12);
            AddLineHalfRounded(metaMesh, new Vector2(-0.24f, 0.5f), new Vector2(0.24f, 0.5f), 0.2f, LightRed, 6);
        }
    }
}
