/// <summary>
/// Members take implicit values from 0 in declaration order, so inserting one shifts every later
/// stored value.
/// </summary>
public enum AudioPickSubItemMode
{
	//         0  audiosoure.stop audiosource.playonawake=false没有任何作用
	Disabled,
	// 从SubIterms中随机挑选一个SubItem并播放(audiosource.loop=false){loop = false}
	Random,
	// 从Random=1中增加一次选中并播放的机会(loop = false)
	RandomNotSameTwice,
	// 按照SubIterms顺序播放,播放完自身重头开始播放(loop = false)
	Sequence,
	// 从随机所在的子单元开始播放,然后按照顺序播放下去 (loop = false)
	SequenceWithRandomStart,
	// 同时播放 SubItems的音效 循环
	AllSimultaneously,
	// 同时播放 SubItems的n个音效 循环  
	TwoSimultaneously,
	// 按照SubItems顺序播放 播放完自身重头开始播放 没有的话最后一个循环  使用场景全都是第一次原汁原味，之后全部作随机不重复之后的行为
	StartLoopSequenceWithFirst,
	RandomNotSameTwiceOddsEvens
}
