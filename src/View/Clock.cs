/*
 * Builds a two-tone clock face and three hands from generated meshes on wake, then turns the hands
 * to the local system time. Awake draws the face onto the serialized mesh filter and creates each
 * hand as a child object. Update reads DateTime.Now at most once per second of game time and sets
 * each hand's z rotation.
 */
using Velterel.View.Utils;
using System;
using UnityEngine;
using static Velterel.View.Utils.MeshUtil;

namespace Velterel.View
{
    public class Clock : MonoBehaviour
    {
        [SerializeField]
        private MeshFilter _meshFilter;
        private Transform _hoursHand;
        private Transform _minutesHand;
        private Transform _secondsHand;

        /// <summary>
        /// Starting at float.MinValue lets the first Update pass the one-second check, because
        /// adding 1 to it leaves it unchanged.
        /// </summary>
        private float _lastTime = float.MinValue;

        private const float RadiusSmall = 0.68f;
        private const float RadiusBig = 0.9f;

        private static readonly Color DarkBrown = ColorUtil.FromHex("4B2F19");
        private static readonly Color Brown = ColorUtil.FromHex("5E3B24");
        private static readonly Color LightRed = ColorUtil.FromHex("FC634A");

        private void Awake()
        {
            CreateBasePart();
            CreateHands();
        }

        private void Update()
        {
            if (Time.time >= _lastTime + 1)
            {
                var now = DateTime.Now;
                var hour = now.Hour;
                var minute = now.Minute;
                var second = now.Second;

                // Vector3.back yields negative z angles, which turn the hands clockwise. At
                // 15:20:45 the hands get -450 (same as -90), -120 and -270 degrees, and the hour
                // hand moves only on whole hours.
                _hoursHand.localEulerAngles = Vector3.back * hour * 30;    // 30 degrees per hour
                _minutesHand.localEulerAngles = Vector3.back * minute * 6; // 6 degrees per minute
                _secondsHand.localEulerAngles = Vector3.back * second * 6; // 6 degrees per second

                _lastTime = Time.time;
            }
        }

        private void CreateBasePart()
        {
            var mesh = new Mesh();
            var mm = new MetaMesh();
            AddCircle(mm, Vector2.zero, RadiusBig, DarkBrown, 32);
            AddCircle(mm, Vector2.zero, RadiusSmall, Brown, 32);
            ApplyFor(mesh, mm);

            _meshFilter.mesh = mesh;
        }

        private void CreateHands()
        {
            var transform = gameObject.transform;
            // Each later hand sits further along negative z, 0.01 apart, so the three meshes stay
            // at separate depths.
            _hoursHand = CreateHand(0.08f, 0.38f, Color.white, Vector3.back * 0.01f, transform);
            _minutesHand = CreateHand(0.04f, 0.55f, Color.white, Vector3.back * 0.02f, transform);
            _secondsHand = CreateHand(0.03f, 0.55f, LightRed, Vector3.back * 0.03f, transform);
        }

        private Transform CreateHand(float thick, float length, Color color, Vector3 position, Transform parent)
        { 
            var mesh = new Mesh();
            var mm = new MetaMesh();
            // The line starts at the child's origin, so rotating the child turns the hand about
            // the clock centre.
            AddLine(mm, Vector3.zero, Vector3.up * length, thick, color, true, 8);
            ApplyFor(mesh, mm);

            var trans = ViewUtil.CreateSimpleMesh("Hand", mesh).transform;
            trans.SetParent(parent, false);
            trans.localPosition = position;

            return trans;
        }

    }
}
