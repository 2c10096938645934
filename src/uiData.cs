using UnityEngine;
using UnityEngine.UI;

public class uiData
{
    public string path;
    public panelLayer layer;
    /// <summary>
    /// Layer defaults to normal when not given.
    /// </summary>
    public uiData(string path, panelLayer layer = panelLayer.normal)
    {
        this.path = path;
        this.layer = layer;
    }
}
