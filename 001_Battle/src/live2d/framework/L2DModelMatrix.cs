/*
 * Places and sizes a model through the inherited L2DMatrix44 transform, using the model's unscaled
 * width and height given at construction. The edge and center helpers multiply that size by the
 * current scale to get the drawn extent, then translate so the chosen edge or center lands on the
 * given coordinate, so setWidth or setHeight must run before them for the offsets to match.
 */
using live2d.util;

namespace live2d.framework
{
    //modelの拡大率、モデルの表示

    /**
	 * 
	 * モデルの大きさや位置を人が扱いやすい設定にするための行列計算を行うクラス
	 * 
	 * モデルの大きさや位置の設定に使う
	 * モデルの大きさを変えたり、画面内の位置を指定したりするのに使う。
	 * 
	 */
    public class L2DModelMatrix : L2DMatrix44
    {

        public L2DModelMatrix(float w, float h)
        {
            width = w;
            height = h;
        }

        public void setPosition(float x, float y)
        {
            translate(x, y);
        }

        public void setCenterPosition(float x, float y)
        {
            // Example: width 2 and scale 1.5 give w 3, so x 0 passes -1.5 to translate.
            float w = width * getScaleX();
            float h = height * getScaleY();
            translate(x - w/2, y - h/2);
        }

        public void top(float y)
        {
            setY(y);
        }

        public void bottom(float y)
        {
            float h = height * getScaleY();
            translateY(y - h);
        }

        public void left(float x)
        {
            setX(x);
        }

        public void right(float x)
        {
            float w = width * getScaleX();
            translateX(x - w);
        }

        public void centerX(float x)
        {
            float w = width * getScaleX();
            translateX(x - w/2);
        }

        public void centerY(float y)
        {
            float h = height * getScaleY();
            translateY(y - h/2);
        }

        /// <summary>
        /// new hides the base setX, so calls through an L2DModelMatrix reference go to translateX,
        /// while calls through an L2DMatrix44 reference still reach the base version.
        /// </summary>
        public new void setX(float x)
        {
            translateX(x);
        }

        public new void setY(float y)
        {
            translateY(y);
        }

        public void setHeight(float h)
        {
            // Y scale is the negated X scale, which keeps the aspect ratio and flips the Y axis:
            // height 2 and h 4 give scale(2, -2).
            float scaleX = h/height;
            float scaleY = -scaleX;

            scale(scaleX, scaleY);
        }

        public void setWidth(float w)
        {
            float scaleX = w/width;
            float scaleY = -scaleX;

            scale(scaleX, scaleY);
        }

        private float width;
        private float height;
    }

}
