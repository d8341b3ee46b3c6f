/*
 * Gives every serialized flower mesh filter one shared generated flower mesh, sets each flower
 * transform to a random starting angle, and makes all flowers shake round on any touch the
 * dispatcher reports.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Velterel.View.Components;
using Velterel.View.Utils;

namespace Velterel.View
{
    public class SpinFlowers : MonoBehaviour
    {
        [SerializeField] private TouchDispatcher _touchDispatcher;
        [SerializeField] private List<Transform> _flowers;
        [SerializeField] private List<MeshFilter> _flowerMeshFilters;

        private static readonly Color Yellow = ColorUtil.FromHex("F9CA3F");

        private void Start()
        {
            CreateFlowers();
            InitTouchDispatcher();
        }        

        private void CreateFlowers()
        {
            // One mesh instance serves all filters, built from four white petal discs 0.21 from
            // the centre and a smaller yellow centre disc.
            var mesh = CreateFlowerMesh();

            _flowerMeshFilters.ForEach(f => f.mesh = mesh);
            _flowers.ForEach(f => f.eulerAngles = Vector3.forward * Random.Range(0, 360));
        }

        private Mesh CreateFlowerMesh()
        {
            var mesh = new Mesh();
            var mm = new MeshUtil.MetaMesh();
            mesh.Clear();
            MeshUtil.AddCircle(mm, new Vector2(0f, 0.21f), 0.155f, Color.white, 20);
            MeshUtil.AddCircle(mm, new Vector2(0f, -0.21f), 0.155f, Color.white, 20);
            MeshUtil.AddCircle(mm, new Vector2(0.21f, 0f), 0.155f, Color.white, 20);
            MeshUtil.AddCircle(mm, new Vector2(-0.21f, 0f), 0.155f, Color.white, 20);
            MeshUtil.AddCircle(mm, Vector2.zero, 0.125f, Yellow, 20);
            MeshUtil.ApplyFor(mesh, mm);

            return mesh;
        }

        private void InitTouchDispatcher()
        {
            // The handler ignores its arguments. Every touch punches each flower about z by a
            // random angle up to 140 degrees either way, over 3 seconds with one vibration.
            _touchDispatcher.OnTouched = (o, f, arg3) =>
            {
                _flowers.ForEach(t =>
                {
                    t.DOPunchRotation(new Vector3(0, 0, Random.Range(-140, 140)), 3, vibrato: 1);
                });
            };
        }
    }
}
