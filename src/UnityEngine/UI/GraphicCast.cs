/*
 * A Graphic that builds an empty mesh, so it renders nothing.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public class GraphicCast : Graphic {

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			base.OnPopulateMesh(vh);
			vh.Clear();
		}

	}
}
