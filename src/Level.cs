/*
 * Names a level for display and for the engine, with a playable flag that both shorter
 * constructors set to true.
 */
using System;
using System.Xml.Serialization;

public class Level
{
	public String Name;
	public String UnityName;

	public Level() : this("", "", true) {}
	public Level(String name, String unityName) : this(name, unityName, true) {}

	public bool IsPlayable = true;

	public Level(String name, String unityName, bool isPlayable)
	{
		Name = name;
		UnityName = unityName;
		IsPlayable = isPlayable;
	}
}
