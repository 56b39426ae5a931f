// The test host: a fresh engine, data folder and game statics for every test; tests run one at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A folder of its own for each test instance, so save files never carry over from one test to
	/// the next; Dispose deletes it.
	/// </summary>
	protected readonly string m_strData = Path.Combine(Path.GetTempPath(), "brabeTia-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		// This comes before DataPath is set. It also restores Engine's own statics, so it would
		// undo a value set earlier.
		resetStatics();
		Engine.DataPath = m_strData;
		Engine.Reset();
	}

	public void Dispose()
	{
		Engine.SceneLoader = null;
		Engine.Reset();
		if (Directory.Exists(m_strData))
			Directory.Delete(m_strData, true);
	}

	private static Dictionary<FieldInfo, object> s_dictInitialStatics;

	// the game and the stand-ins keep their state in statics: give each test the values of a fresh start
	private static void resetStatics()
	{
		// The first test takes the snapshot once, before its body runs; every later test restores
		// from it.
		if (s_dictInitialStatics == null)
		{
			s_dictInitialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(PlayerProfile).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
			{
				// Open generic types are skipped: their statics cannot be read without type
				// arguments. Base types are only followed inside the same assembly.
				for (Type t = type; t != null && t.Assembly == type.Assembly && !t.ContainsGenericParameters; t = t.BaseType)
				{
					// Static initializers are forced to run first, so the snapshot holds their
					// values and not bare defaults.
					RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo field in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Constants and readonly statics are not captured. Objects held by
						// readonly fields therefore keep whatever an earlier test left in them.
						if (!field.IsLiteral && !field.IsInitOnly)
							s_dictInitialStatics[field] = copy(field.GetValue(null));
					}
				}
			}
		}
		// Each restore copies again, so no test ever changes the snapshot itself.
		foreach (KeyValuePair<FieldInfo, object> pair in s_dictInitialStatics)
			pair.Key.SetValue(null, copy(pair.Value));
	}

	// a fresh copy of a collection, so that no test sees another's changes
	private static object copy(object _value)
	{
		// Copies are shallow. A cloned array or rebuilt collection still shares its element
		// objects.
		if (_value is Array)
			return ((Array)_value).Clone();
		// A generic collection is rebuilt through a constructor that takes the old one. A type
		// without such a constructor makes Activator throw.
		if (_value is ICollection && _value.GetType().IsGenericType)
			return Activator.CreateInstance(_value.GetType(), _value);
		// Other objects, and non-generic collections, are shared as they are.
		return _value;
	}

	// the boot chain from StartScreen to the start menu, as the game starts; _sceneLoader creates each scene's objects
	internal static void bootToStartMenu(Action<string> _sceneLoader = null)
	{
		Engine.SceneLoader = _sceneLoader ?? Scenes.create;
		Application.LoadLevel("StartScreen");
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "StartMenu", 600));
		Assert.Empty(Engine.Exceptions);
	}

	// a mouse click at a screen point: pressed for a frame, then released for _iFrames
	internal static void clickScreen(Vector3 _v3Screen, int _iFrames = 1)
	{
		Engine.SetMouse(_v3Screen, true);
		Engine.Frame();
		Engine.SetMouse(_v3Screen, false);
		Engine.Frames(_iFrames);
	}

	internal static void pressKey(KeyCode _key)
	{
		Engine.SetKey(_key, true);
		Engine.Frame();
		Engine.SetKey(_key, false);
		Engine.Frame();
	}

	// where the game's button sounds play
	internal static AudioSource clickSound()
	{
		return PlayerProfile.m_buttonClickSound.m_audioSource;
	}

	internal static Texture2D tex(int _iSize, Func<int, int, Color> _fnPixel)
	{
		Texture2D texNew = new Texture2D(_iSize, _iSize);
		Color[] arPixels = new Color[_iSize * _iSize];
		// Index i maps to x = i % size, y = i / size. With size 4, i = 6 is pixel (2, 1).
		for (int i = 0; i < arPixels.Length; i++)
			arPixels[i] = _fnPixel(i % _iSize, i / _iSize);
		texNew.SetPixels(arPixels);
		return texNew;
	}
}
