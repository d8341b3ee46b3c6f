/*
 * Base for bones and slots: it turns a local origin transform plus an animation tween offset into
 * a global transform and a 2D affine matrix. UpdateTransforms reads the parent bone's already
 * computed GlobalTransformMatrix and TransformGlobal. Parents must therefore be updated first in
 * each pass, which Armature arranges by sorting bones.
 */
using System;
using UnityEngine;
using Biz.cylaVik.DragonBones_v_ColoredMeshes.Objects;
using Com.Viperstudio.Geom;

namespace Biz.cylaVik.DragonBones_v_ColoredMeshes.Core {

    //Represents any display object in dragonBones (for example Slot, Bone)
	public class DBObject {
		/// <summary>
		/// Compared against the parent's ScaleMode to decide whether parent scale is inherited; it
		/// stays 0 unless a subclass sets it.
		/// </summary>
		protected int _scaleType;

		public DBObject(string name, string parentName) {
			Name = name;
			ParentName = parentName;
			TransformGlobal = new DBTransform();
			TransformOrigin = new DBTransform();
			TransformTween = new DBTransform();
			// Tween scale is added to origin scale, so it starts at 0 to leave the origin scale
			// unchanged.
			TransformTween.ScaleX = TransformTween.ScaleY = 0;
			GlobalTransformMatrix = new Matrix(1.0f,0,0,1,0,0);
		}

		public string Name {
			get;
			private set;
		}

		public DBTransform TransformGlobal {
			get;
			private set;
		}

		public DBTransform TransformOrigin {
			get;
			protected set;
		}
		
		public DBTransform TransformTween {
			private get;
			set;
		}

		public bool FixedRotation {
			private get;
			set;
		}

		public Bone Parent {
			get;
			private set;
		}

		public string ParentName {
			get;
			private set;
		}

		protected Matrix GlobalTransformMatrix {
			get;
			private set;
		}

        public void SetParent(Bone parent) {
            Parent = parent;
        }

		/// <summary>
		/// Scale is origin plus tween. Skew is summed with the parent's skew unless FixedRotation
		/// is set, and parent scale multiplies in only when Parent.ScaleMode &gt;= _scaleType.
		/// </summary>
		public virtual void UpdateTransforms () {
			TransformGlobal.ScaleX = TransformOrigin.ScaleX + TransformTween.ScaleX;
			TransformGlobal.ScaleY = TransformOrigin.ScaleY + TransformTween.ScaleY;

			if (Parent != null) {
				float x = TransformOrigin.X + TransformTween.X;
				float y = TransformOrigin.Y + TransformTween.Y;

				Matrix parentMatrix = Parent.GlobalTransformMatrix;
				// Position goes through the parent matrix: x' = A·x + C·y + Tx and y' = B·x + D·y
				// + Ty. For example, an identity parent with Tx 10 and Ty 0, and a child at x 5, y
				// 2, gives global (15, 2).
				GlobalTransformMatrix.Tx = TransformGlobal.X = parentMatrix.A * x + parentMatrix.C * y + parentMatrix.Tx;
				GlobalTransformMatrix.Ty = TransformGlobal.Y = parentMatrix.D * y + parentMatrix.B * x + parentMatrix.Ty;

				if (FixedRotation) {
					TransformGlobal.SkewX = TransformOrigin.SkewX + TransformTween.SkewX;
					TransformGlobal.SkewY = TransformOrigin.SkewY + TransformTween.SkewY;
				} else {
					TransformGlobal.SkewX = TransformOrigin.SkewX + TransformTween.SkewX + Parent.TransformGlobal.SkewX;
					TransformGlobal.SkewY = TransformOrigin.SkewY + TransformTween.SkewY + Parent.TransformGlobal.SkewY;
				}

				if (Parent.ScaleMode >= _scaleType) {
					TransformGlobal.ScaleX *= Parent.TransformGlobal.ScaleX;
					TransformGlobal.ScaleY *= Parent.TransformGlobal.ScaleY;
				}
			} else {
				GlobalTransformMatrix.Tx = TransformGlobal.X = TransformOrigin.X + TransformTween.X;
				GlobalTransformMatrix.Ty = TransformGlobal.Y = TransformOrigin.Y + TransformTween.Y;

				TransformGlobal.SkewX = TransformOrigin.SkewX + TransformTween.SkewX;
				TransformGlobal.SkewY = TransformOrigin.SkewY + TransformTween.SkewY;
			}

			// The matrix is built from scale times the cosine and sine of SkewY and SkewX. With
			// both skews 0 and both scales 1 it is the identity: A and D are 1, B and C are 0.
			GlobalTransformMatrix.A = TransformGlobal.ScaleX * (float)Math.Cos(TransformGlobal.SkewY);
			GlobalTransformMatrix.B = TransformGlobal.ScaleX * (float)Math.Sin(TransformGlobal.SkewY);
			GlobalTransformMatrix.C = -TransformGlobal.ScaleY * (float)Math.Sin(TransformGlobal.SkewX);
			GlobalTransformMatrix.D = TransformGlobal.ScaleY * (float)Math.Cos(TransformGlobal.SkewX);
		}
	}
}
