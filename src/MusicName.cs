/// <summary>
/// UIBackground is 0, and GameBackground1 to GameBackground5 are the values 1 to 5.
/// </summary>
public enum MusicName
{
    //UI界面背景音
    UIBackground,
    //游戏开始环岛音色情况
    GameBackground1,
    //S的底鼓节奏音
    GameBackground2,
    //M的强音节奏风格音
    GameBackground3,
    //Fast风格音
    GameBackground4,
    //Fast风格音移除鼓
    GameBackground5
}
