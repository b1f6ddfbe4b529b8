using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty PlayerPrefs and the example's scene, freshly built, after one frame.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Load(false);
	}

	/// <summary>
	/// Unloads the scene (the store saves as it goes), then builds it again, on the same PlayerPrefs
	/// or on empty ones.
	/// </summary>
	protected static void Load(bool keepPrefs)
	{
		SceneHost.Unload();
		if (!keepPrefs)
			PlayerPrefs.DeleteAll();
		Scene.Build();
		Configuration.Instance.currentCulture = CultureInfo.InvariantCulture;
		Frames(1);
	}

	protected static ZombieStore Store
	{
		get { return ZombieStore.instance; }
	}

	protected static float Cash
	{
		get { return Store.FindCurrency("Cash").Stock; }
	}

	protected static float Owned(string id)
	{
		return Store.FindProduct(id).Quantity;
	}

	protected static void Frames(int count)
	{
		SceneHost.Run(count, 0.02f);
	}

	protected static void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		Frames(1);
	}

	/// <summary>
	/// A command of the example, as typed.
	/// </summary>
	protected static void Send(string command)
	{
		Commands.Execute("send " + command);
	}

	protected static string Text(string path)
	{
		return Scene.Get<TextMesh>(path).text;
	}

	protected static bool Active(string path)
	{
		return Scene.Find(path).activeSelf;
	}

	protected static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
