using UnityEngine;

// Promotes the tournaments after a good run.
public class SkillzAdControl
{
	public static void SkillzAdOn ()
	{
		if(Skillz.IsSkillzEnabled()) Debug.Log("Tournament promotion shown");
	}
}
