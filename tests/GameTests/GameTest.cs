using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, the game's statics back to their first values, and HOME
/// pointed at a folder of the test's own, with the platform's preferences folder in it.
/// </summary>
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// Every static field of the game's classes with the value it had before any test ran.
	/// </summary>
	private static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	protected readonly string Home;

	static GameTest()
	{
		foreach (Type type in typeof(GameManager).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !type.ContainsGenericParameters)
				{
					firstValues[field] = field.GetValue(null);
				}
			}
		}
	}

	protected GameTest()
	{
		EngineLoop.Reset();
		foreach (KeyValuePair<FieldInfo, object> first in firstValues)
		{
			if (first.Value is IList)
			{
				((IList)first.Value).Clear();
			}
			else if (first.Value is IDictionary)
			{
				((IDictionary)first.Value).Clear();
			}
			if (!first.Key.IsInitOnly)
			{
				first.Key.SetValue(null, first.Value);
			}
		}
		Home = Path.Combine(Path.GetTempPath(), "golf-tests-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("HOME", Home);
		Directory.CreateDirectory(Path.Combine(Home, "Documents", "Library", "Preferences"));
	}

	/// <summary>
	/// The current session's player at that index.
	/// </summary>
	protected static TikiPlayer Player(int index)
	{
		return (TikiPlayer)GameManager.Instance.CurrentSession.Players[index];
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
	}

	public void Dispose()
	{
		Directory.Delete(Home, true);
	}
}
