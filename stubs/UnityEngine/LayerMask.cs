// Stand-in for Unity 4's UnityEngine.LayerMask (the members the game uses).
using System;

namespace UnityEngine
{
	public struct LayerMask
	{
		private int m_Mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}
	}
}
