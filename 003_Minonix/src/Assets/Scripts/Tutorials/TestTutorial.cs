/*
 * Tutorial whose start hook is empty, so running it does no setup of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Tutorials
{
	public class TestTutorial : BaseTutorial
	{
	    protected override void OnStart(System.Action action = null)
	    {
	    }
	}
}
