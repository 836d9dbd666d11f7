/// <summary>
/// Edit item kinds with explicit values: Prop is 0 and Scene1–Scene5 are 1–5.
/// </summary>
public enum EditItemType
{
	Prop = 0,
	Scene1 = 1,
	Scene2 = 2,
	Scene3 = 3,
	Scene4 = 4,
	Scene5 =  5,
}
