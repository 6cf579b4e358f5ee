/// <summary>
/// 相机的移动限制。
/// </summary>
public class ScenePont
{

	//屏幕左边坐标
	public float leftX;
	//场景的屏幕右边坐标
	public float rightX;
	//场景总宽度
	public float width;
	//屏幕高度默认是15
	public float hight = 15;
}
