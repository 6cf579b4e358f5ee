// Stand-in for the Live2D Cubism 2 SDK (live2d, live2d.util): ALive2DModel and L2DMatrix44.
namespace live2d
{
	// The loaded model a platform manager returns; nothing of it is called.
	public abstract class ALive2DModel
	{
	}
}

namespace live2d.util
{
	// A 4x4 matrix kept column-major; only its scale and translation are used.
	public class L2DMatrix44
	{
		protected float[] tr = { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

		public float getScaleX() { return tr[0]; }
		public float getScaleY() { return tr[5]; }
		public void scale(float scaleX, float scaleY) { tr[0] = scaleX; tr[5] = scaleY; }
		public void translate(float x, float y) { tr[12] = x; tr[13] = y; }
		public void translateX(float x) { tr[12] = x; }
		public void translateY(float y) { tr[13] = y; }
	}
}
