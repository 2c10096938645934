using UnityEngine;
using UnityEngine.Events;

public enum EnemyType
{
	normal,
	big,
}

/// <summary>
/// Stages of one run, from normal spawning to the endings.
/// </summary>
public enum GameState
{
	normal, //正常生成小怪
	bossCome, //boss来啦
	bossDie, //boss死啦, 通关
	end1, //世界重启
	end2_1, //吃掉哥布林
	end2_2, //吃掉开关
}

public enum diaType
{
	begin,
	dia1,
	dia2,
	dia3,
	end1,
	end2
}
