// Stand-in for Unity 4's renderers and materials: Renderer, MeshRenderer and Material. Nothing is drawn; the state is kept.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		private Color mColor = Color.white;

		public Material() {}

		public Material(Material source)
		{
			mColor = source.mColor;
			name = source.name;
		}

		public Color color { get { return mColor; } set { mColor = value; } }
	}

	public class Renderer : Component
	{
		private bool mEnabled = true;
		private Material mSharedMaterial;
		/// The material is this renderer's own copy (Instantiate's copies share the material until they ask for theirs).
		[NonSerialized] private bool mIsOwnMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		/// This renderer's own material, copied from the shared one when first asked for.
		public Material material
		{
			get
			{
				if(!mIsOwnMaterial)
				{
					mSharedMaterial = mSharedMaterial == null ? new Material() : new Material(mSharedMaterial);
					mIsOwnMaterial = true;
				}
				return mSharedMaterial;
			}
			set
			{
				mSharedMaterial = value;
				mIsOwnMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer {}
}
