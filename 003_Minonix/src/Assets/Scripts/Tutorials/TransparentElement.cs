/*
 * Exposes the width and height of this object's tk2dUIMask, cached in Awake, which must run first,
 * and can give this object a copy of a primitive's mesh.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
	public class TransparentElement : MonoBehaviour
	{
		private tk2dUIMask _mask;

		public float MaskSizeX
		{
			get
			{
				return _mask.size.x;
			}
			set
			{
				_mask.size.x = value;
			}
		}

		public float MaskSizeY
		{
			get
			{
				return _mask.size.y;
			}
			set
			{
				_mask.size.y = value;
			}
		}

		public void CreateMesh(PrimitiveType type)
		{
			GameObject gameObject = GameObject.CreatePrimitive(type);
			MeshFilter component = gameObject.GetComponent<MeshFilter>();
			// Copies the mesh so it outlives the temporary primitive destroyed below.
			Mesh sharedMesh = UnityEngine.Object.Instantiate<Mesh>(component.mesh);
			component = base.GetComponent<MeshFilter>();
			component.mesh = sharedMesh;
			UnityEngine.Object.Destroy(gameObject);
		}

		public void Awake()
		{
			_mask = base.GetComponent<tk2dUIMask>();
		}
	}
}
