// Stand-in for Unity: time, input, the seed field and button, and the project folder; the host sets what a player types, clicks and holds.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	/// <summary>
	/// The host's static fields drive input: held keys answer GetKey and both axes, typed fills
	/// text fields, and Button matches clicked.
	/// </summary>
	public enum KeyCode { W, A, S, D, Space, LeftShift }

	public static class Time {
		public static float time;
		public static float deltaTime = 0.02f;
		public static int frameCount;
	}

	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}

		public static float GetAxisRaw(string axisName) {
			return axisName == "Horizontal" ? Axis(KeyCode.A, KeyCode.D) : Axis(KeyCode.S, KeyCode.W);
		}

		static float Axis(KeyCode negative, KeyCode positive) {
			return (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
		}
	}

	public static class GUI {
		public static string typed;
		public static string clicked;

		public static string TextField(Rect position, string text, int maxLength) {
			text = typed ?? text;
			return text.Length > maxLength ? text.Substring(0, maxLength) : text;
		}

		public static bool Button(Rect position, string text) {
			return text == clicked;
		}
	}

	public static class Screen {
		public static int width = 1024;
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Resources {
		public static void UnloadUnusedAssets() {
		}
	}

	public static class Application {
		public static string dataPath { get { return Directory.CreateDirectory("Assets").FullName; } }
	}
}
