/*
 * Maps each panelType to a path string and the panelLayer its panel is placed on. The money panel
 * sits on the top layer, tip and choose sit on the tip layer, and all other panels use the normal
 * layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class uiData
{
    public string path;
    public panelLayer layer;
    /// <summary>
    /// When no layer is given, the layer defaults to normal.
    /// </summary>
    public uiData(string path, panelLayer layer = panelLayer.normal)
    {
        this.path = path;
        this.layer = layer;
    }
}

public static class UIData
{
    /// <summary>
    /// Looking up a panelType that has no entry throws from the dictionary indexer.
    /// </summary>
    public static Dictionary<panelType, uiData> panelsData = new Dictionary<panelType, uiData>()
    {
        {panelType.battle, new uiData("PanelBattle", panelLayer.normal)},
        {panelType.gameover, new uiData("PanelGameOver", panelLayer.normal)},
        {panelType.levelup, new uiData("PanelLevelUp", panelLayer.normal)},
        {panelType.money, new uiData("PanelMoney", panelLayer.top)},
        {panelType.mask, new uiData("PanelMask", panelLayer.normal)},
        {panelType.menu, new uiData("PanelMenu", panelLayer.normal)},
        {panelType.statistics, new uiData("PanelStatistics", panelLayer.normal)},
        {panelType.tip, new uiData("PanelTip", panelLayer.tip)},
        {panelType.choose, new uiData("PanelChoose", panelLayer.tip)}
    };
}
