/// <summary>
/// Enumerates UI panel layers and the panel types that UIMgr opens and closes.
/// </summary>
public enum panelLayer
{
	normal,
	top,
	tip,
}

public enum panelType
{
	battle,
	gameover,
	levelup,
	choose,
	money,
	mask,
	tip,
	statistics,
	menu,
}
