using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the example's scenes with typed commands, from a fresh run: the game's static state reset and
/// a PlayerPrefs file of the test's own.
/// </summary>
public abstract class Play : IDisposable
{
	protected StringWriter output = new StringWriter();

	protected Play()
	{
		PlayerPrefs.file = Path.GetTempFileName();
		tempVar.Levels = new int[6];
		tempVar.GameMode = "Story";
		CommonManager.playCount = 0;
		CommonManager.beachLevel = 0;
		CommonManager.isFirst = false;
		RewardedVideo.hasVideo = true;
		Time.time = 0;
		Console.SetOut(output);
	}

	public void Dispose()
	{
		File.Delete(PlayerPrefs.file);
	}

	protected void Load(string scene)
	{
		Stage.Load(scene);
	}

	/// <summary>
	/// Runs each line as typed; none may end in an error.
	/// </summary>
	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Stage.Run(line);
			Assert.DoesNotContain("error:", output.ToString());
		}
	}

	/// <summary>
	/// Drags with the named handlers: begin (on the object, where it takes one), the pointer to the
	/// target object or point, one drag, the drop.
	/// </summary>
	protected void Drag(string begin, string drag, string drop, string to)
	{
		Run("call " + begin, "mouse " + to, "call " + drag, "call " + drop);
	}

	protected static GameObject Obj(string name)
	{
		return Stage.Find(name);
	}

	protected static bool Shown(string name)
	{
		return Obj(name).activeSelf;
	}

	protected static bool TakesInput(string name)
	{
		return Obj(name).GetComponent<CanvasGroup>().blocksRaycasts;
	}

	protected static string SpriteOf(string name)
	{
		return Obj(name).GetComponent<Image>().sprite?.name;
	}

	protected static bool Playing(string name, string state)
	{
		return Obj(name).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	protected static T Script<T>() where T : MonoBehaviour
	{
		return (T)Stage.script;
	}
}
