/// <summary>
/// レイアウトのrectangle配列の添字
/// </summary>
public enum RECTANGLE_ARRAY_ENUM
{
	X = 0,
	Y = 1,
	WIDTH = 2,
	HEIGHT = 3,
}
