/*
 * Builds the persistent Mgr from Resources and loads the ArrowForest scene only when no Mgr exists
 * yet, so returning to this scene creates no duplicate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameStart : MonoBehaviour 
{
    void Awake()
    {
        //没有Mgr时才创建
        if (null == Mgr.instance)
        {
            GameObject go = Resources.Load<GameObject>("Prefabs/Mgr");
            Instantiate(go);
            SceneManager.LoadScene("ArrowForest");
        }
        
    }
	
	void Update () 
	{
		
	}
}
