/*
 * ShowEndOfScroll has an empty body, so calling it has no effect.
 */
using UnityEngine;

public class StoryLogs : MonoBehaviour {
 
    public void ShowEndOfScroll()
    {
		
    }
}
