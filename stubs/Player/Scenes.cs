// Stand-in for the Unity scenes: Application.LoadLevel(name) asks Build(name), which runs the scene's
// builder. A builder is any static method marked [Scene("Name")] in this assembly (e.g. in
// Scenes/Title.cs or Stages/Stage01.cs), so each scene lives in its own file.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class SceneAttribute : Attribute
{
	public readonly string Name;
	public SceneAttribute(string name) { Name = name; }
}

public static class Scenes
{
	static Dictionary<string, Action> builders;

	static Dictionary<string, Action> Builders
	{
		get
		{
			if (builders == null)
			{
				builders = new Dictionary<string, Action>();
				foreach (var type in typeof(Scenes).Assembly.GetTypes())
					foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						foreach (SceneAttribute a in m.GetCustomAttributes(typeof(SceneAttribute), false))
							builders[a.Name] = (Action)Delegate.CreateDelegate(typeof(Action), m);
			}
			return builders;
		}
	}

	public static IEnumerable<string> Names { get { return Builders.Keys; } }

	/// <summary>Lets Application.LoadLevel build scenes through this class.</summary>
	public static void Hook()
	{
		Host.SceneBuilder = Build;
	}

	public static void Build(string sceneName)
	{
		Action build;
		if (!Builders.TryGetValue(sceneName, out build))
		{
			Host.Say("player: no scene " + sceneName + " to build");
			return;
		}
		build();
		SceneKit.Activate();
	}
}
